/*
 * Loads every texture in a Resources folder and creates one AtlasLoader per texture from
 * "folder/name", remembering the given view.
 */
using UnityEngine;

namespace MagicIconCreator{
	public class TextureSet{



		public CharacterView  bestView ;
		public AtlasLoader[] data;

		public void LoadFrom(string  path,CharacterView  v){
			Texture2D [] t = Resources.LoadAll<Texture2D>(path);

			bestView = v;
			data = new AtlasLoader[t.Length];
			for(int i = 0; i < t.Length; i++){
				data[i] = new AtlasLoader();
				data[i].loadSprite(path+"/"+t[i].name);
			}
		}
	}
}
