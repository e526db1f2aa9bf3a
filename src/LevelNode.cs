/*
 * Shows one level marker on the level-select map and turns a click on it into a level choice.
 * SetNodeID must run first: it caches the child UISprite list and the UISpriteAnimation that
 * SetNodeType toggles by index. SetNodeType maps a state code to which sprites show, and
 * OnLevelNodeClick uses the stored state and ID to either store the chosen level in PlayerPrefs
 * and raise onLevelNodeClick, or zero lives and health and raise onAddLifeClick.
 */
using System;
using UnityEngine;

namespace Cytania.ProjectAircraft
{
	public class LevelNode : MonoBehaviour
	{
		private int nID;

		private int nLevelState;

		private UISprite[] StartArray;

		private UISpriteAnimation Boy;

		/// <summary>
		/// Both events start with an empty handler, so invoking them with no subscribers does not
		/// throw.
		/// </summary>
		public static event Action onLevelNodeClick = delegate
		{
		};

		public static event Action onAddLifeClick = delegate
		{
		};

		public void SetNodeID(int _nID)
		{
			this.nID = _nID;
			this.nLevelState = 0;
			// GetComponentsInChildren also includes sprites on this object itself, in hierarchy
			// order; SetNodeType relies on fixed positions 0, 1, 5 to 7 and the last entry.
			this.StartArray = base.GetComponentsInChildren<UISprite>();
			this.Boy = base.GetComponentInChildren<UISpriteAnimation>();
		}

		public void SetNodeType(int _nLevelState)
		{
			for (int i = 0; i < this.StartArray.Length; i++)
			{
				this.StartArray[i].enabled = false;
			}
			bool bShowMarker = false;
			this.nLevelState = _nLevelState;
			// Codes 4 to 6 mean states 1 to 3 plus the marker, e.g. 5 becomes state 2 with the
			// marker shown; -1 is the marker alone, with every other sprite left disabled.
			if (this.nLevelState >= 4)
			{
				this.nLevelState = _nLevelState - 3;
				bShowMarker = true;
			}
			if (this.nLevelState == -1)
			{
				bShowMarker = true;
			}
			else if (this.nLevelState == 0)
			{
				if (this.StartArray != null)
				{
					// These loops stop before the last sprite, which only the marker step below
					// controls.
					for (int j = 0; j < this.StartArray.Length - 1; j++)
					{
						this.StartArray[j].enabled = false;
					}
					this.StartArray[0].enabled = true;
					this.StartArray[1].enabled = false;
				}
			}
			else if (this.nLevelState == 1)
			{
				if (this.StartArray != null)
				{
					for (int k = 0; k < this.StartArray.Length - 1; k++)
					{
						this.StartArray[k].enabled = true;
					}
					this.StartArray[0].enabled = false;
					this.StartArray[1].enabled = true;
					// States 1 to 3 enable sprites 5, 6 and 7 cumulatively: one, two or all three.
					if (this.StartArray.Length > 5)
					{
						this.StartArray[5].enabled = true;
					}
					if (this.StartArray.Length > 6)
					{
						this.StartArray[6].enabled = false;
					}
					if (this.StartArray.Length > 7)
					{
						this.StartArray[7].enabled = false;
					}
				}
			}
			else if (this.nLevelState == 2)
			{
				if (this.StartArray != null)
				{
					for (int l = 0; l < this.StartArray.Length - 1; l++)
					{
						this.StartArray[l].enabled = true;
					}
					this.StartArray[0].enabled = false;
					this.StartArray[1].enabled = true;
					if (this.StartArray.Length > 5)
					{
						this.StartArray[5].enabled = true;
					}
					if (this.StartArray.Length > 6)
					{
						this.StartArray[6].enabled = true;
					}
					if (this.StartArray.Length > 7)
					{
						this.StartArray[7].enabled = false;
					}
				}
			}
			else if (this.nLevelState == 3)
			{
				if (this.StartArray != null)
				{
					for (int m = 0; m < this.StartArray.Length - 1; m++)
					{
						this.StartArray[m].enabled = true;
					}
					this.StartArray[0].enabled = false;
					this.StartArray[1].enabled = true;
					if (this.StartArray.Length > 5)
					{
						this.StartArray[5].enabled = true;
					}
					if (this.StartArray.Length > 6)
					{
						this.StartArray[6].enabled = true;
					}
					if (this.StartArray.Length > 7)
					{
						this.StartArray[7].enabled = true;
					}
				}
			}
			if (this.Boy != null)
			{
				this.Boy.enabled = bShowMarker;
				if (this.StartArray != null && this.StartArray.Length > 1)
				{
					this.StartArray[this.StartArray.Length - 1].enabled = bShowMarker;
					// The marker hides sprites 0 and 1 and triples the node's scale; for codes 4
					// to 6 the animation is also frozen and its parent drawn at 0.8 instead of
					// 0.2.
					if (bShowMarker)
					{
						this.StartArray[0].enabled = false;
						this.StartArray[1].enabled = false;
						base.transform.localScale = new Vector3(3f, 3f, 1f);
						this.Boy.transform.parent.transform.localScale = new Vector3(0.2f, 0.2f, 1f);
						if (this.nLevelState != -1)
						{
							this.Boy.loop = false;
							this.Boy.framesPerSecond = 0;
							this.Boy.transform.parent.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
						}
					}
				}
			}
		}

		private void Update()
		{
		}

		public void OnLevelNodeClick()
		{
			// nLevelState holds the adjusted state, so a code 0 node ignores clicks.
			if (this.nLevelState == 0)
			{
				return;
			}
			int nLives = PlayerPrefs.GetInt("lives");
			if (nLives > 0)
			{
				// Levels are stored 1-based, so node 0 selects level 1.
				int nLevelID = this.nID + 1;
				PlayerPrefs.SetInt("levelID_Sel", nLevelID);
				PlayerPrefs.SetInt("levelID", nLevelID);
				LevelNode.onLevelNodeClick();
			}
			else
			{
				// With no lives left, both the in-memory state and PlayerPrefs are zeroed and the
				// level flagged failed before asking for a life.
				GameState.Instance.PlayerState.lives = 0;
				PlayerPrefs.SetInt("lives", 0);
				GameState.Instance.PlayerState.health = 0;
				PlayerPrefs.SetInt("health", GameState.Instance.PlayerState.health);
				GameState.Instance.IsLevelFailed = true;
				LevelNode.onAddLifeClick();
			}
		}
	}
}
