/*
 * Turns a configured novice award of an index, an item key and a count into a reward that can be
 * granted, and reports whether it has been claimed. The reward is built lazily from the item found
 * by key, and the claim lookup is keyed on TransactionId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class NoviceAwardData {
	[System.Serializable]
	public class NoviceReward : Reward {
		public int index { get; private set; }
		public Item item { get; private set; }
		public int num { get; private set; }

		public NoviceReward () {}
		public NoviceReward (int index, Item item, int num) {
			this.index		= index;
			this.item		= item;
			this.num		= num;
		}
		public override GUIModel Model {
			get { return item.model; }
		}
		/// <summary>
		/// Falls back to the preview bundles when the item has no bundle list or an empty one.
		/// </summary>
		public override IList<Bundle> Bundles {
			get { return (item.Bundles != null && item.Bundles.Count > 0) ? item.Bundles : item.PreviewBundles; }
		}
		public override string AnalyticsDescription {
			get { return string.Format ("{0}+{1}", item.name, num); }
		}
		/// <summary>
		/// Coin and token packs add their count as currency, and any other item is bought at a
		/// price of zero. The grant is then recorded as a pending reward under the same transaction
		/// id, and the loaded callback fires if one is set.
		/// </summary>
		public override void GiveToPlayer (string transactionId) {
			if(item is Item_CoinPack)
				SaveGameManager.AddCoins(num, transactionId);
			else if(item is Item_TokenPack)
				SaveGameManager.AddTokens(num, transactionId);
			else
				SaveGameManager.CoinBuyItem(0, item.name, num, transactionId);
			SaveGameManager.AddPendingReward(transactionId, item.name, num, string.Empty, true);
			SaveGameManager.CanAppendingReward = false;
			if (NoviceAwardManager.instance.NoviceItemsLoaded != null) {
				NoviceAwardManager.instance.NoviceItemsLoaded ();
			}
		}
	}

	public int index;
	public string key;
	public int num;

	private NoviceReward _noviceReward;

	public NoviceAwardData () {
	}
	public NoviceAwardData (int index, string key, int num) {
		this.index		= index;
		this.key		= key;
		this.num		= num;
	}

	/// <summary>
	/// Built once on first read and cached, so later edits to key, index or num do not reach it,
	/// though TransactionId does follow them.
	/// </summary>
	public NoviceReward noviceReward {
		get{
			if (_noviceReward == null) {
				var item = ItemManager.Instance.GetItem (key);
				_noviceReward = new NoviceReward (index, item, num);
			}
			return _noviceReward;
		}
	}

	public bool Received {
		get {			
			var pendingReward = SaveGameManager.GetPendingReward (TransactionId);			
			return pendingReward != null ? pendingReward.receive : false;
		}
	}

	/// <summary>
	/// For key "gem", index 2 and num 50 this yields "NoviceAward_gem_index_2_num_50".
	/// </summary>
	public string TransactionId { get { return "NoviceAward_" + key + "_index_" + index.ToString () + "_num_" + num.ToString ();} }
}
