/*
 * Appends transforms found under a root to a caller-supplied list, with the search passed in as an
 * IFinder. The search either takes every object holding a given component, or walks the hierarchy
 * keeping nodes that pass an IFinderByIteration test. Results are appended, not cleared first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Finder {

		public Finder(){}

		public static void Find(Transform root,List<Transform> findResult, IFinder finder) {

			finder.Find(root,findResult);

		}
}



 public class FinderByComponent<T> : IFinder
  where T : Component {

		public void Find(Transform root, List<Transform> findResult) {

				// GetComponentsInChildren also returns the root's own component and, by default,
				// skips inactive objects.
				foreach(T  comp in root.GetComponentsInChildren<T> ()) {

					findResult.Add (comp.transform);
				}
		}

 }


public  class FinderByIteration : IFinder {

	IFinderByIteration finderByIteration;

	public FinderByIteration(IFinderByIteration finderByIteration) {

		this.finderByIteration = finderByIteration;
	}

	public void Find(Transform root, List<Transform> findResult) {

		// Recursive depth-first walk that tests each parent before its children; the root itself
		// is never tested, only its descendants.
		for (int i=0,max=root.childCount; i < max; i++) {

			Transform node = root.GetChild(i);
			if(this.finderByIteration.isVaild(node)) {
				findResult.Add(node);
			}
			Find(node,findResult);
	
		}

	}
}


public  class FinderByIterationByName : IFinderByIteration {

			string name;

			public FinderByIterationByName(string name) {

				this.name = name;
			}

			public  bool isVaild (Transform node) {
				
				// Case-insensitive substring test, so an empty name matches every node.
				return node.name.ToLower().Contains(name.ToLower());
			}
}
