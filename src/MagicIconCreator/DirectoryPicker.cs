using UnityEngine;
using System.IO;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace MagicIconCreator {
public class DirectoryPicker : PropertyAttribute {
    private const string	defaultFolder = "Assets";
    
	private string wholePath;
    
    public string 	path = defaultFolder;
    public string	tooltip = string.Empty;
    
    private string	lastValidPath = defaultFolder;
    private	bool	pathMustExist = true;

    public DirectoryPicker (string tooltip = "", bool pathMustExist = true) {
		{
			wholePath = System.Environment.CurrentDirectory+"/"+defaultFolder;
			wholePath = wholePath.Replace('\\','/');
		}
		this.tooltip = tooltip;
        this.pathMustExist = pathMustExist;
    }
    
    public void RestrictPathToAssets() {
        
        if (string.IsNullOrEmpty(this.path)) {
            this.path = this.lastValidPath;
            return;
        }
        this.path = this.path.Replace('\\','/');
        if (this.path.EndsWith("/")) {
            this.path = this.path.Remove(this.path.Length -1);
        }
        
        if (path.StartsWith( defaultFolder )) {
            if (this.pathMustExist && !Directory.Exists( this.path )) {
                this.path = this.lastValidPath;
                return;
            }
        } else {

            if (!this.path.StartsWith( wholePath )) {
                this.path = this.lastValidPath;
                return;
            }
		    this.path = this.path.Replace( wholePath, defaultFolder );
	    }
		this.lastValidPath = this.path;
		
    }
    
}

}
