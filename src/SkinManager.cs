/*
 * Collects every EvilGuiSkin on this object and its children at Awake into a list, naming each
 * skin after its game object.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinManager : MonoBehaviour {
    public List<EvilGuiSkin> skins;

    void Awake() {
        skins=new List<EvilGuiSkin>();
        EvilGuiSkin[] gsl=GetComponentsInChildren<EvilGuiSkin>();
        foreach(EvilGuiSkin sk_i in gsl) {
            sk_i.skinName=sk_i.name;
            skins.Add(sk_i);
        }
    }
	// Use this for initialization
	void Start () {
		
	}
}
