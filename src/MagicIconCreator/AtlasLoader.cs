using System.Collections.Generic;
using UnityEngine;

namespace MagicIconCreator{
	/// <summary>
	/// Loads the sprites of one atlas (a texture sliced into named sprites) from a Resources path
	/// and hands them out by name. Atlases are cached by path, so each is loaded from Resources once.
	/// </summary>
	public class AtlasLoader{

		static Dictionary<string, Dictionary<string, Sprite>> atlases = new Dictionary<string, Dictionary<string, Sprite>>();

		Dictionary<string, Sprite> spriteDic = new Dictionary<string, Sprite>();

		/// <summary>
		/// Loads every sprite under the Resources path; sprites of an earlier call stay. A path with
		/// no sprites loads nothing and is not cached, so it is looked up again next time.
		/// </summary>
		public void loadSprite(string spriteBaseName){
			if(string.IsNullOrEmpty(spriteBaseName)){
				return;
			}

			Dictionary<string, Sprite> atlas;
			if(!atlases.TryGetValue(spriteBaseName, out atlas) || !IsLoaded(atlas)){
				Sprite[] allSprites = Resources.LoadAll<Sprite>(spriteBaseName);
				if(allSprites == null || allSprites.Length <= 0){
					return;
				}

				atlas = new Dictionary<string, Sprite>();
				for(int i = 0; i < allSprites.Length; i++){
					// The first sprite of a name wins.
					if(allSprites[i] != null && !atlas.ContainsKey(allSprites[i].name)){
						atlas.Add(allSprites[i].name, allSprites[i]);
					}
				}
				atlases[spriteBaseName] = atlas;
			}

			foreach(KeyValuePair<string, Sprite> pair in atlas){
				if(!spriteDic.ContainsKey(pair.Key)){
					spriteDic.Add(pair.Key, pair.Value);
				}
			}
		}

		// A cached atlas whose sprites were destroyed is loaded again.
		static bool IsLoaded(Dictionary<string, Sprite> atlas){
			foreach(Sprite sprite in atlas.Values){
				if(sprite == null){
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The loaded sprite of that name, or null when the atlas has none.
		/// </summary>
		public Sprite getAtlas(string atlasName){
			Sprite tempSprite;
			if(atlasName == null || !spriteDic.TryGetValue(atlasName, out tempSprite)){
				return null;
			}
			return tempSprite;
		}
	}
}
