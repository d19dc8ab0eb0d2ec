/*
 * Builds the level-selection list for one world at a time and moves to the next world on request.
 * Awake loads the world list, takes the first world and fills the LevelsElements container with
 * one item per level. The level_select_change_group event cycles through the worlds in list order,
 * wrapping to the first after the last, and rebuilds the list each time.
 */
using System.Collections.Generic;
using UnityEngine;

public class ICLevelSelector : MonoBehaviour {

		private List<World> groups = new List<World>();

		public UILabel ActualGroupInfoLabel;
	
		private GameObject levelElementContainer;
		private UITable levelElementContainerUITable;
		private GameObject LevelItem;
		private float cameraInitX = 400f;
		
		private World actualLevelGroup;
	
		private GameObject elementCamera;
		
		void Awake ()
		{
				levelElementContainer = GameObject.Find ("LevelsElements");
				levelElementContainerUITable = levelElementContainer.gameObject.GetComponent<UITable> ();
				
				elementCamera = GameObject.Find ("ElementCamera");
				groups = LoadGroups ();
				// Expects at least one world; an empty list makes this index throw.
				actualLevelGroup = groups [0];
				
				chargeLevelsGUI (actualLevelGroup);
		}

		void Start ()
		{
	
		}
	
		// Update is called once per frame
		void Update ()
		{
		
		}

		private void setInitialPosition ()
		{
				elementCamera.transform.localPosition = new Vector3 (cameraInitX, elementCamera.transform.localPosition.y, elementCamera.transform.localPosition.z);
		}
	
		private void chargeLevelsGUI (World group)
		{
				// Clears the previous items first, so switching worlds doesn't stack entries from
				// two worlds.
				destroyAllChildren (levelElementContainer);
		
				foreach (GameLevel gameLevel in LoadGroupLevels(group)) {
						GameObject go = Instantiate (Resources.Load ("LevelItemTemplate")) as GameObject;
						go.name = gameLevel.Name;
						ICLevelItem levelitem = go.GetComponent ("ICLevelItem") as ICLevelItem;
			
						levelitem.InitElementWithLevelInfo (gameLevel);
			
						// NGUITools.AddChild places a copy of go under the container, so the
						// temporary instance is destroyed right after.
						NGUITools.AddChild (levelElementContainer, go);
						Destroy (go);
				}
		
				setInitialPosition ();
		
				ActualGroupInfoLabel.text = group.Id;
		}

		public void destroyAllChildren (GameObject parent)
		{
				// The loop ends only when childCount reaches zero, so it relies on each destroy
				// removing the child at once; it works on levelElementContainer.
				while (levelElementContainer.transform.childCount > 0) {
						NGUITools.Destroy (levelElementContainer.transform.GetChild (0).gameObject);
				}
		}
	
		private static void SetNguiVisible (GameObject gameObject)
		{
				UIWidget[] widgets = gameObject.GetComponents<UIWidget> ();
		
				foreach (var widget in widgets) {
						// Only widgets on this object itself are changed, each to Lerp(0, 255,
						// Time.deltaTime), which gives 5.1 for a 0.02 s frame.
						widget.alpha = Mathf.Lerp (0, 255, Time.deltaTime);
				}
		}

		private static void SetNguiUnvisible (GameObject gameObject)
		{
				UIWidget[] widgets = gameObject.GetComponents<UIWidget> ();
		
				foreach (var widget in widgets) {
						widget.alpha = Mathf.Lerp (0, 255, Time.deltaTime);
				}
		}

		void changeLevelGroup (string levelGroupId)
		{
				SetNguiUnvisible (levelElementContainer);

				// Finds the current world by reference; with three worlds at index 2 the increment
				// gives 3, which wraps to 0, and a world not found gives -1, then 0.
				int indexOfLevelGroup = groups.FindIndex (lev => lev == actualLevelGroup);
				indexOfLevelGroup++;

				if (indexOfLevelGroup > (groups.Count - 1)) {
					indexOfLevelGroup = 0;
				}

				actualLevelGroup = groups [indexOfLevelGroup];

				chargeLevelsGUI (actualLevelGroup);
				levelElementContainerUITable.Reposition ();

				SetNguiVisible (levelElementContainer);
		}
	
		void OnEnable ()
		{
				Messenger<string>.AddListener (RegisteredEvents.level_select_change_group.ToString (), changeLevelGroup);
		}
		
		void OnDisable ()
		{
				Messenger<string>.RemoveListener (RegisteredEvents.level_select_change_group.ToString (), changeLevelGroup);
		}
		
		public List<World> LoadGroups ()
		{
				groups =  ((List<World>)DataManager.LoadResourceSaved (DataType.settings_worlds_template, groups.GetType ()));
				return groups;
		}

		public List<GameLevel> LoadGroupLevels (World group)
		{
				return ((List<GameLevel>)DataManager.LoadResourceSaved (DataType.get_world_level_template (group.LevelSetId), typeof(List<GameLevel>)));
		}
	
}
