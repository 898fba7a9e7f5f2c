/*
 * Pairs one loaded Unity object with the scene objects that use it. Link writes the object into
 * each linked Sound clip, Model mesh or Material main texture, and Unlink sets those slots to
 * null. Assets sort by the stored object's name.
 */
using UnityEngine;
using System;

public abstract class BundleAsset : System.IComparable {
	public UnityEngine.Object obj;

	public abstract void Link ();
	public abstract void Unlink ();

	public T GetObject<T> () where T : UnityEngine.Object {
		// The as-cast yields null when obj is not a T, so Link would then write null into every
		// slot.
		return(obj as T);
	}

	public int CompareTo (object obj) {
		BundleAsset bundleAsset = obj as BundleAsset;
		return(this.obj.name.CompareTo(bundleAsset.obj.name));
	}
}

[Serializable]
public class BundleAsset_AudioClip : BundleAsset {
	public Sound[] linkedSounds;

	public override void Link () {
		foreach(Sound sound in linkedSounds) {
			sound.clip = GetObject<AudioClip>();
		}
	}

	public override void Unlink () {
		foreach(Sound sound in linkedSounds) {
			sound.clip = null;
		}
	}
}

[Serializable]
public class BundleAsset_ModelMesh : BundleAsset {
	public Model[] linkedModels;

	public override void Link () {
		foreach(Model model in linkedModels) {
			model.mesh = GetObject<ModelMesh>();
		}
	}
	
	public override void Unlink () {
		foreach(Model model in linkedModels) {
			model.mesh = null;
		}
	}
}

[Serializable]
public class BundleAsset_ModelMeshSpare : BundleAsset {
	public Model[] linkedModels;

	/// <summary>
	/// Holds the slot chosen by LinkSpare. Link writes to that one model only, while Unlink clears
	/// every linked model.
	/// </summary>
	private int m_index = -1;

	/// <summary>
	/// Sets the slot before calling Link, because Link reads m_index to pick which model to write.
	/// </summary>
	public void LinkSpare(int _index) {
		m_index = _index;
		Link();
	}
	
	public override void Link () {
		linkedModels[m_index].mesh = GetObject<ModelMesh>();
	}
	
	public override void Unlink () {
		foreach(Model model in linkedModels) {
			model.mesh = null;
		}
	}
}

[Serializable]
public class BundleAsset_Texture : BundleAsset {
	public Material[] linkedMaterials;

	public override void Link () {
		foreach(Material material in linkedMaterials) {
			material.mainTexture = GetObject<Texture>();
		}
	}

	public override void Unlink () {
		foreach(Material material in linkedMaterials) {
			material.mainTexture = null;
		}
	}
}
