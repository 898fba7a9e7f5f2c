/*
 * Groups one library's bundle assets by kind, with a version number beside them, and links or
 * unlinks each group together.
 */
using UnityEngine;
using System.Collections.Generic;

public class BundleLibrary : ScriptableObject {
	public int version;

	public List<BundleAsset_AudioClip> audioClips = new List<BundleAsset_AudioClip>();
	public List<BundleAsset_ModelMesh> modelMeshes = new List<BundleAsset_ModelMesh>();
    public List<BundleAsset_Texture> textures = new List<BundleAsset_Texture>();
	public List<BundleAsset_ModelMeshSpare> modelMeshesSpare = new List<BundleAsset_ModelMeshSpare>();

	public void LinkAll(int _spareIndex = -1) {
		audioClips.ForEach(a => a.Link ());
		textures.ForEach(a => a.Link ());

		// With the default of -1 the regular meshes are linked. Any other value links each spare
		// mesh into that model slot instead, and the regular meshes are left untouched.
		if(_spareIndex == -1) {
			modelMeshes.ForEach(a => a.Link ());
		}
		else {
			modelMeshesSpare.ForEach(a => a.LinkSpare(_spareIndex));
		}
	}

	public void UnlinkAll () {
		audioClips.ForEach(a => a.Unlink ());
		modelMeshes.ForEach(a => a.Unlink ());
		textures.ForEach(a => a.Unlink ());
		modelMeshesSpare.ForEach(a => a.Unlink ());
	}
}
