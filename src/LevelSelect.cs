/*
 * Builds the level-select map: it places a level node at each child point of NodeParent and a
 * monster at each child point of MonsterParent, then on the first Update asks Init to give every
 * node its state from saved progress. The map is paged, seven levels per page and five pages, with
 * nCurIndex tracking the page. The arrow and page buttons move the UIDraggableCamera by relative
 * steps and repaint the page-dot sprites, while onPageChange copies the camera's own page back
 * into nCurIndex after a drag.
 */
using System;
using UnityEngine;

namespace Cytania.ProjectAircraft
{
	public class LevelSelect : MonoBehaviour
	{
		public GameObject NodePrefab_L;

		public GameObject NodeParent;

		private Transform[] SpawnPoint;

		private GameObject[] NodeLevel;

		public GameObject[] MonsterPrefab;

		public GameObject MonsterParent;

		private Transform[] SpawnPointMonster;

		private GameObject[] MonsterLevel;

		public GameObject Level_Camera;

		public UISprite[] UIPageSprites;

		public int nCurIndex;

		private Transform mTransform;

		private bool bFirst = true;

		private bool bFirstBug = true;

		private void Start()
		{
			this.mTransform = base.transform;
			this.nCurIndex = 0;
			this.bFirst = true;
			if (this.NodeParent != null)
			{
				// GetComponentsInChildren also returns NodeParent's own transform at index 0, so
				// the loop skips it and the node for point i lands in NodeLevel[i - 1]; the final
				// NodeLevel slot stays null and Init skips it.
				this.SpawnPoint = this.NodeParent.GetComponentsInChildren<Transform>();
				this.NodeLevel = new GameObject[this.SpawnPoint.Length];
				for (int i = 0; i < this.SpawnPoint.Length; i++)
				{
					if (i > 0)
					{
						GameObject node = (GameObject)UnityEngine.Object.Instantiate(this.NodePrefab_L, this.SpawnPoint[i].position, Quaternion.identity);
						this.NodeLevel[i - 1] = node;
						node.transform.parent = this.SpawnPoint[i].transform;
						// Points 7, 14, 21 and so on, which hold levels 7, 14, 21, get a larger
						// node.
						if (i % 7 == 0)
						{
							node.transform.localScale = new Vector3(3.38f, 3.38f, 3.38f);
						}
						else
						{
							node.transform.localScale = new Vector3(2.9f, 2.9f, 2.9f);
						}
					}
				}
			}
			if (this.MonsterParent != null)
			{
				this.SpawnPointMonster = this.MonsterParent.GetComponentsInChildren<Transform>();
				this.MonsterLevel = new GameObject[this.SpawnPointMonster.Length];
				for (int j = 0; j < this.MonsterLevel.Length; j++)
				{
					if (j > 0)
					{
						// Monster j uses prefab j - 1 and is stored at index j, so MonsterPrefab
						// needs at least one entry per child point of MonsterParent.
						GameObject monster = (GameObject)UnityEngine.Object.Instantiate(this.MonsterPrefab[j - 1], this.SpawnPointMonster[j].position, Quaternion.identity);
						this.MonsterLevel[j] = monster;
						monster.transform.parent = this.SpawnPointMonster[j].transform;
						monster.transform.localScale = new Vector3(1f, 1f, 1f);
					}
				}
			}
			// After this subscription, drags of the camera update the page index through
			// onPageChange.
			UIDraggableCamera.onPageChange += new Action(this.onPageChange);
		}

		private void Update()
		{
			// Init runs once, on the first frame, after Start has created the nodes.
			if (this.bFirst)
			{
				this.bFirst = false;
				this.Init();
			}
		}

		public void MoveCameraTo(int nIDFinish)
		{
			if (this.Level_Camera != null)
			{
				UIDraggableCamera component = this.Level_Camera.GetComponent<UIDraggableCamera>();
				// Only values above 8 move the camera; for example nIDFinish 10 reads
				// SpawnPoint[9] and scrolls horizontally to its x minus the parent's local x.
				if (component != null && this.SpawnPoint.Length > 0 && nIDFinish > 8 && nIDFinish < this.SpawnPoint.Length + 1)
				{
					Vector2 vector = default(Vector2);
					vector = this.SpawnPoint[nIDFinish - 1].localPosition;
					component.gotoPos(vector.x - this.mTransform.parent.localPosition.x, 0f);
				}
			}
		}

		public void ChangePosIndex(int nChangeIndex)
		{
			if (this.Level_Camera != null)
			{
				UIDraggableCamera component = this.Level_Camera.GetComponent<UIDraggableCamera>();
				if (component != null)
				{
					component.gotoPosIndex(nChangeIndex);
				}
			}
		}

		public void OnButtonLeft()
		{
			Debug.Log("OnButtonLeft nCurIndex = " + this.nCurIndex.ToString());
			this.nCurIndex--;
			// Clamping to 0 to 4 keeps five pages; at an edge the index stays put and the camera
			// is not moved.
			if (this.nCurIndex < 0)
			{
				this.nCurIndex = 0;
			}
			else
			{
				this.ChangePosIndex(-1);
			}
			for (int i = 0; i < this.UIPageSprites.Length; i++)
			{
				if (this.UIPageSprites[i] != null)
				{
					// The current page's dot uses level_yuan_2, all others level_yuan_1.
					this.UIPageSprites[i].spriteName = ((i != this.nCurIndex) ? "level_yuan_1" : "level_yuan_2");
				}
			}
		}

		public void OnButtonRight()
		{
			Debug.Log("OnButtonRight nCurIndex = " + this.nCurIndex.ToString());
			this.nCurIndex++;
			if (this.nCurIndex > 4)
			{
				this.nCurIndex = 4;
			}
			else
			{
				this.ChangePosIndex(1);
			}
			for (int i = 0; i < this.UIPageSprites.Length; i++)
			{
				if (this.UIPageSprites[i] != null)
				{
					this.UIPageSprites[i].spriteName = ((i != this.nCurIndex) ? "level_yuan_1" : "level_yuan_2");
				}
			}
		}

		public void OnButtonPage(int nIndex)
		{
			Debug.Log("OnButtonPage nIndex = " + nIndex.ToString());
			// The camera moves relative to where it is. For example, going from page 3 to page 1
			// gives nDeltaIndex = 2 and a camera step of -2.
			int nDeltaIndex = this.nCurIndex - nIndex;
			this.nCurIndex = nIndex;
			if (nDeltaIndex != 0)
			{
				this.ChangePosIndex(-nDeltaIndex);
			}
			for (int i = 0; i < this.UIPageSprites.Length; i++)
			{
				if (this.UIPageSprites[i] != null)
				{
					this.UIPageSprites[i].spriteName = ((i != this.nCurIndex) ? "level_yuan_1" : "level_yuan_2");
				}
			}
		}

		public void OnButtonPage1()
		{
			this.OnButtonPage(0);
		}

		public void OnButtonPage2()
		{
			this.OnButtonPage(1);
		}

		public void OnButtonPage3()
		{
			this.OnButtonPage(2);
		}

		public void OnButtonPage4()
		{
			this.OnButtonPage(3);
		}

		public void OnButtonPage5()
		{
			this.OnButtonPage(4);
		}

		public void Init()
		{
			// Highest reached level comes from levelID_finish, defaulting to 1 and forced back to
			// 1 when PlayerState.levelfinish is 0.
			int nLevelSelectByFinish = 1;
			if (PlayerPrefs.HasKey("levelID_finish"))
			{
				nLevelSelectByFinish = PlayerPrefs.GetInt("levelID_finish");
			}
			if (GameState.Instance.PlayerState.levelfinish == 0)
			{
				nLevelSelectByFinish = 1;
			}
			// Current level comes from levelID, with the same default and a reset to 1 when
			// levelcur is 0.
			int nLevelCurrent = 1;
			if (PlayerPrefs.HasKey("levelID"))
			{
				nLevelCurrent = PlayerPrefs.GetInt("levelID");
			}
			if (GameState.Instance.PlayerState.levelcur == 0)
			{
				nLevelCurrent = 1;
			}
			if (this.NodeLevel == null)
			{
				return;
			}
			for (int i = 0; i < this.NodeLevel.Length; i++)
			{
				GameObject node = this.NodeLevel[i];
				if (node != null)
				{
					LevelNode levelNode = node.GetComponent<LevelNode>();
					if (levelNode != null)
					{
						levelNode.SetNodeID(i);
						// Level n = i + 1 is compared with the reached level and the current one:
						// above the reached level it shows code 0, below it its saved star count,
						// the reached level itself -1, and the current level is handled after.
						// Every branch halves the collider. Example: reached 5, current 3 with 2
						// stars gives levels 1, 2 and 4 their stars, level 3 code 5, level 5 code
						// -1, and level 6 onward code 0.
						if (i + 1 > nLevelSelectByFinish && i + 1 != nLevelCurrent)
						{
							levelNode.SetNodeType(0);
							BoxCollider nodeCollider = node.GetComponentInChildren<BoxCollider>();
							if (nodeCollider != null)
							{
								nodeCollider.size *= 0.5f;
							}
						}
						else if (i + 1 < nLevelSelectByFinish && i + 1 != nLevelCurrent)
						{
							string key = "Star_" + (i + 1).ToString();
							int nStars = 1;
							if (PlayerPrefs.HasKey(key))
							{
								nStars = PlayerPrefs.GetInt(key);
							}
							// Missing keys and star counts other than 2 or 3 fall back to 1.
							if (nStars == 2 || nStars == 3)
							{
								levelNode.SetNodeType(nStars);
							}
							else
							{
								levelNode.SetNodeType(1);
							}
							BoxCollider nodeCollider = node.GetComponentInChildren<BoxCollider>();
							if (nodeCollider != null)
							{
								nodeCollider.size *= 0.5f;
							}
						}
						else if (i + 1 != nLevelCurrent)
						{
							levelNode.SetNodeType(-1);
							BoxCollider nodeCollider = node.GetComponentInChildren<BoxCollider>();
							if (nodeCollider != null)
							{
								nodeCollider.size *= 0.5f;
							}
						}
						if (i + 1 == nLevelCurrent)
						{
							// The current level gets -1 when it is also the reached level, else 3
							// plus its stars, which SetNodeType shows as that star state with the
							// frozen marker.
							if (nLevelCurrent == nLevelSelectByFinish)
							{
								levelNode.SetNodeType(-1);
							}
							else
							{
								string key = "Star_" + (i + 1).ToString();
								int nStars = 1;
								if (PlayerPrefs.HasKey(key))
								{
									nStars = PlayerPrefs.GetInt(key);
								}
								if (nStars == 2 || nStars == 3)
								{
									levelNode.SetNodeType(nStars + 3);
								}
								else
								{
									levelNode.SetNodeType(4);
								}
							}
							BoxCollider nodeCollider = node.GetComponentInChildren<BoxCollider>();
							if (nodeCollider != null)
							{
								nodeCollider.size *= 0.5f;
							}
							// The page holding the current stage is (nLevelCurrent - 1) / 7, e.g. level 15
							// is on page 2. The step buttons move there from nCurIndex and clamp
							// to 0 to 4.
							int nPageSteps = (nLevelCurrent - 1) / 7 - this.nCurIndex;
							if (nPageSteps > 0)
							{
								for (int j = 0; j < nPageSteps; j++)
								{
									this.OnButtonRight();
								}
							}
							else
							{
								for (int k = 0; k < -nPageSteps; k++)
								{
									this.OnButtonLeft();
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Only syncs nCurIndex and the dots to the camera's page; it does not move the camera.
		/// </summary>
		public void onPageChange()
		{
			int nIndex = 0;
			if (this.Level_Camera != null)
			{
				UIDraggableCamera component = this.Level_Camera.GetComponent<UIDraggableCamera>();
				if (component != null)
				{
					nIndex = component.currentIndex;
					this.nCurIndex = nIndex;
					for (int i = 0; i < this.UIPageSprites.Length; i++)
					{
						if (this.UIPageSprites[i] != null)
						{
							this.UIPageSprites[i].spriteName = ((i != nIndex) ? "level_yuan_1" : "level_yuan_2");
						}
					}
				}
			}
		}
	}
}
