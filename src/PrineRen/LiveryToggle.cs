/*
 * Swaps the main textures of six materials among five texture sets according to how high a piece
 * object sits on its local Y axis. A height in [0,1) picks set 1, [1,2) picks set 2, and so on up
 * to [4,5) for set 5; a height outside 0 to 5 leaves the current set in place. Start applies set
 * 1, which matches lv1 starting true, and Update polls the height every frame. The lv flags record
 * the applied set, so textures are rewritten only when the band changes. The sixth material's
 * emission is turned on at start and turned off once tb reports a crash.
 */
using FistVR;
using UnityEngine;

namespace PrineRen
{
	public class LiveryToggle : MonoBehaviour
	{
		/// <summary>
		/// Applies set 1 before any frame runs so the textures match lv1 already being true;
		/// without this, Livery1 would skip its writes while the piece stays in the first band.
		/// Within this class only Start sets the emission weight to 1.
		/// </summary>
		private void Start()
		{
			this.mt1.SetTexture("_MainTex", this.tx1_1);
			this.mt2.SetTexture("_MainTex", this.tx1_2);
			this.mt3.SetTexture("_MainTex", this.tx1_3);
			this.mt4.SetTexture("_MainTex", this.tx1_4);
			this.mt5.SetTexture("_MainTex", this.tx1_5);
			this.mt6.SetTexture("_MainTex", this.tx1_6);
			this.mt6.SetFloat("_EmissionWeight", 1f);
		}

		/// <summary>
		/// The flag check keeps a height that stays in one band from rewriting textures every
		/// frame. Clearing the other four flags lets a later move into any other band apply its set
		/// again.
		/// </summary>
		private void Livery1()
		{
			if (!this.lv1)
			{
				this.lv1 = true;
				this.lv2 = false;
				this.lv3 = false;
				this.lv4 = false;
				this.lv5 = false;
				this.mt1.SetTexture("_MainTex", this.tx1_1);
				this.mt2.SetTexture("_MainTex", this.tx1_2);
				this.mt3.SetTexture("_MainTex", this.tx1_3);
				this.mt4.SetTexture("_MainTex", this.tx1_4);
				this.mt5.SetTexture("_MainTex", this.tx1_5);
				this.mt6.SetTexture("_MainTex", this.tx1_6);
			}
		}

		/// <summary>
		/// Same pattern as Livery1 but with the tx2 textures; Livery3 to Livery5 repeat it with
		/// their own sets.
		/// </summary>
		private void Livery2()
		{
			if (!this.lv2)
			{
				this.lv1 = false;
				this.lv2 = true;
				this.lv3 = false;
				this.lv4 = false;
				this.lv5 = false;
				this.mt1.SetTexture("_MainTex", this.tx2_1);
				this.mt2.SetTexture("_MainTex", this.tx2_2);
				this.mt3.SetTexture("_MainTex", this.tx2_3);
				this.mt4.SetTexture("_MainTex", this.tx2_4);
				this.mt5.SetTexture("_MainTex", this.tx2_5);
				this.mt6.SetTexture("_MainTex", this.tx2_6);
			}
		}

		private void Livery3()
		{
			if (!this.lv3)
			{
				this.lv1 = false;
				this.lv2 = false;
				this.lv3 = true;
				this.lv4 = false;
				this.lv5 = false;
				this.mt1.SetTexture("_MainTex", this.tx3_1);
				this.mt2.SetTexture("_MainTex", this.tx3_2);
				this.mt3.SetTexture("_MainTex", this.tx3_3);
				this.mt4.SetTexture("_MainTex", this.tx3_4);
				this.mt5.SetTexture("_MainTex", this.tx3_5);
				this.mt6.SetTexture("_MainTex", this.tx3_6);
			}
		}

		private void Livery4()
		{
			if (!this.lv4)
			{
				this.lv1 = false;
				this.lv2 = false;
				this.lv3 = false;
				this.lv4 = true;
				this.lv5 = false;
				this.mt1.SetTexture("_MainTex", this.tx4_1);
				this.mt2.SetTexture("_MainTex", this.tx4_2);
				this.mt3.SetTexture("_MainTex", this.tx4_3);
				this.mt4.SetTexture("_MainTex", this.tx4_4);
				this.mt5.SetTexture("_MainTex", this.tx4_5);
				this.mt6.SetTexture("_MainTex", this.tx4_6);
			}
		}

		private void Livery5()
		{
			if (!this.lv5)
			{
				this.lv1 = false;
				this.lv2 = false;
				this.lv3 = false;
				this.lv4 = false;
				this.lv5 = true;
				this.mt1.SetTexture("_MainTex", this.tx5_1);
				this.mt2.SetTexture("_MainTex", this.tx5_2);
				this.mt3.SetTexture("_MainTex", this.tx5_3);
				this.mt4.SetTexture("_MainTex", this.tx5_4);
				this.mt5.SetTexture("_MainTex", this.tx5_5);
				this.mt6.SetTexture("_MainTex", this.tx5_6);
			}
		}

		private void Update()
		{
			// The bands are half-open and never overlap, so at most one LiveryN runs per frame.
			// For example, a height of 2.5 fails the first two tests and calls Livery3, while
			// exactly 3.0 calls Livery4.
			if (this.piece.transform.localPosition.y >= 0f && this.piece.transform.localPosition.y < 1f)
			{
				this.Livery1();
			}
			if (this.piece.transform.localPosition.y >= 1f && this.piece.transform.localPosition.y < 2f)
			{
				this.Livery2();
			}
			if (this.piece.transform.localPosition.y >= 2f && this.piece.transform.localPosition.y < 3f)
			{
				this.Livery3();
			}
			if (this.piece.transform.localPosition.y >= 3f && this.piece.transform.localPosition.y < 4f)
			{
				this.Livery4();
			}
			if (this.piece.transform.localPosition.y >= 4f && this.piece.transform.localPosition.y < 5f)
			{
				this.Livery5();
			}
			// This check runs every frame whatever the band, so after a crash the emission weight
			// is forced back to zero even if the livery changes.
			if (this.tb.crashed)
			{
				this.mt6.SetFloat("_EmissionWeight", 0f);
			}
		}

		public tailbreak tb;

		public Texture tx1_1;

		public Texture tx1_2;

		public Texture tx1_3;

		public Texture tx1_4;

		public Texture tx1_5;

		public Texture tx1_6;

		public Texture tx2_1;

		public Texture tx2_2;

		public Texture tx2_3;

		public Texture tx2_4;

		public Texture tx2_5;

		public Texture tx2_6;

		public Texture tx3_1;

		public Texture tx3_2;

		public Texture tx3_3;

		public Texture tx3_4;

		public Texture tx3_5;

		public Texture tx3_6;

		public Texture tx4_1;

		public Texture tx4_2;

		public Texture tx4_3;

		public Texture tx4_4;

		public Texture tx4_5;

		public Texture tx4_6;

		public Texture tx5_1;

		public Texture tx5_2;

		public Texture tx5_3;

		public Texture tx5_4;

		public Texture tx5_5;

		public Texture tx5_6;

		public Material mt1;

		public Material mt2;

		public Material mt3;

		public Material mt4;

		public Material mt5;

		public Material mt6;

		public GameObject piece;

		/// <summary>
		/// After any LiveryN call, exactly one of the five flags is true.
		/// </summary>
		private bool lv1 = true;

		private bool lv2 = false;

		private bool lv3 = false;

		private bool lv4 = false;

		private bool lv5 = false;
	}
}
