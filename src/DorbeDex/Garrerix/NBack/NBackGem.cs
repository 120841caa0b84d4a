/*
 * Gem collectible for N-back slots. It exposes its serialized reveal sound and mineral type,
 * forwards collection to whoever subscribed to onCollection, and turns its Triggerable and
 * Tappable components on or off from a flag mask.
 */
using UnityEngine;
using RALNOFEN.Core;
using System;
using DorbeDex.Garrerix.Collection;
using RALNOFEN.Scripting;
using DorbeDex.Garrerix.Audio;
using DorbeDex.Assessments.Scene;

namespace DorbeDex.Garrerix.NBack {
	public class NBackGem : Collectible {
		[FlagsAttribute]
		public enum CollectionMode { None = 0x00, Tappable = 0x01, Triggerable = 0x02 }

		[SerializeField]
		protected AudioClip _revealSound;

		[SerializeField]
		protected Mineral _type;

		public event CollectionCallback onCollection;

		public AudioClip revealSound => _revealSound;
		public Mineral type => _type;

		public override Material objectMaterial {
			get {
				return GetComponent<SpriteRenderer>().material;
			}
		}

		public void OnCollection(){
			onCollection();
		}

		public void SetCollectionMode( CollectionMode collectionMode ){
			// Each flag bit enables its own component, so None disables both.
			GetComponent<Triggerable>().enabled = ( collectionMode & CollectionMode.Triggerable ) > 0;
        	GetComponent<Tappable>().enabled = ( collectionMode & CollectionMode.Tappable ) > 0;
		}
	}
}
