/*
 * Holds a list of bone and gib prefab pairs and requires a RagdollDeath on the same object.
 */
using UnityEngine;
using RalvoTor.Utilities;

[RequireComponent (typeof(RagdollDeath))]
public class Gib_Matcher : RalvoTorMonoBase {

	public GibItem[] GibList = null;

	public void Gibofy() {
		for(int i = 0; i < GibList.Length; i ++) {
		}
	}
}
