/*
 * Tracks which of five pages a draggable camera shows and highlights the matching page indicator
 * sprite. The arrow and page buttons change nCurIndex and ask the UIDraggableCamera on
 * Level_Camera to move by the matching step. When the camera changes page on its own, the
 * onPageChange event reads the index back from the camera.
 */
using UnityEngine;
	namespace Cytania.ProjectAircraft {

	public class GiftSelect : MonoBehaviour {

		/// <summary>
		/// When this is null or has no UIDraggableCamera, no page move happens, but nCurIndex and
		/// the sprites still update.
		/// </summary>
		public GameObject Level_Camera;
		/// <summary>
		/// Entry i is highlighted when i equals nCurIndex; null entries are skipped.
		/// </summary>
		public UISprite[] UIPageSprites;
		public int nCurIndex;
			
		private Transform mTransform;
		private bool bFirst=true;

		private bool bFirstBug=true;

		/// <summary>
		/// Subscribes to the camera's static page-change event so that dragging also updates the
		/// indicators.
		/// </summary>
		private void Start () {
			mTransform =  transform;
			nCurIndex=0;
			bFirst=true;
			UIDraggableCamera.onPageChange+=onPageChange;
		}
			
			
		private void Update () {
			if(bFirst==true)
			{
				bFirst=false;
				Init ();
			}
		}

			public void MoveCameraTo(int nIDFinish)
			{
				if(Level_Camera!=null)
				{
					UIDraggableCamera UIDraggableCameraTemp;
					UIDraggableCameraTemp = Level_Camera.GetComponent<UIDraggableCamera>();
					if(UIDraggableCameraTemp!=null)
					{
					}
				}
			}

			/// <summary>
			/// Every caller passes a step relative to the current page, not an absolute page
			/// number.
			/// </summary>
			public void ChangePosIndex(int nChangeIndex)
			{
				if(Level_Camera!=null)
				{
					UIDraggableCamera UIDraggableCameraTemp;
					UIDraggableCameraTemp = Level_Camera.GetComponent<UIDraggableCamera>();
					if(UIDraggableCameraTemp!=null)
					{
						UIDraggableCameraTemp.gotoPosIndex(nChangeIndex);
					}
				}
			}

			public void OnButtonLeft()
			{
				nCurIndex--;
				// On page 0 the index is clamped back and the camera is not moved, so pressing
				// left there changes nothing.
				if(nCurIndex<0)
				{
					nCurIndex=0;
				}
				else
				{
					ChangePosIndex(-1);
				}

				for(int i=0;i<UIPageSprites.Length;i++)
				{
					if(UIPageSprites[i]!=null)
					{
						UIPageSprites[i].spriteName=(i==nCurIndex)?"level_yuan_2":"level_yuan_1";
					}
				}
			}
			
			public void OnButtonRight()
			{
				nCurIndex++;
				// The last page, 4, is fixed here regardless of the length of UIPageSprites.
				if(nCurIndex>4)
				{
					nCurIndex=4;
				}
				else
				{
					ChangePosIndex(1);
				}

				for(int i=0;i<UIPageSprites.Length;i++)
				{
					if(UIPageSprites[i]!=null)
					{
						UIPageSprites[i].spriteName=(i==nCurIndex)?"level_yuan_2":"level_yuan_1";
					}
				}
			}

			public void OnButtonPage(int nIndex)
			{
				// Example: going from page 1 to page 3 gives a delta of -2, so the camera moves
				// +2; choosing the current page moves nothing.
				int nDeltaIndex=nCurIndex-nIndex;
				nCurIndex=nIndex;
				if(nDeltaIndex!=0)
				{
					ChangePosIndex(-nDeltaIndex);
				}

				for(int i=0;i<UIPageSprites.Length;i++)
				{
					if(UIPageSprites[i]!=null)
					{
						UIPageSprites[i].spriteName=(i==nCurIndex)?"level_yuan_2":"level_yuan_1";
					}
				}
			}

			public void OnButtonPage1()
			{
				OnButtonPage(0);
			}
			
			public void OnButtonPage2()
			{
				OnButtonPage(1);
			}
			
			public void OnButtonPage3()
			{
				OnButtonPage(2);
			}

			public void OnButtonPage4()
			{
				OnButtonPage(3);
			}
			
			public void OnButtonPage5()
			{
				OnButtonPage(4);
			}

			public void Init()
			{
				int levelID_finish=1;
					if(PlayerPrefs.HasKey("levelID_finish"))
					{
						levelID_finish = PlayerPrefs.GetInt("levelID_finish");
					}

					if(GameState.Instance.PlayerState.levelfinish==0)
					{
						levelID_finish=1;
					}



			}
					


			/// <summary>
			/// Uses the camera's currentIndex as the source, so nCurIndex follows pages reached by
			/// dragging.
			/// </summary>
			public void onPageChange()
			{
				int nIndex=0;
				if(Level_Camera!=null)
				{
					UIDraggableCamera UIDraggableCameraTemp;
					UIDraggableCameraTemp = Level_Camera.GetComponent<UIDraggableCamera>();
					if(UIDraggableCameraTemp!=null)
					{
						nIndex=UIDraggableCameraTemp.currentIndex;
						nCurIndex=nIndex;
						for(int i=0;i<UIPageSprites.Length;i++)
						{
							if(UIPageSprites[i]!=null)
							{
								UIPageSprites[i].spriteName=(i==nIndex)?"level_yuan_2":"level_yuan_1";
							}
						}
					}
				}
			}
		}
	}
