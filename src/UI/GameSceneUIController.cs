/*
 * Holds the scene's UI manager and popup controller, both assigned in the Inspector. Init
 * initializes them in that order, and the two properties expose them to other code.
 */
using UI.GameUI;
using UI.Popups.Controllers;
using UnityEngine;

namespace UI
{
	public class GameSceneUIController : MonoBehaviour
	    	{
	    		[SerializeField]
	    		private GameSceneUIManager gameSceneUI;
	    		[SerializeField]
	    		private GameScenePopupController gameScenePopupController;
	    	
	    		public void Init() 
	    		{
	    			gameSceneUI.Init();
	    			gameScenePopupController.Init();
	    		}
	    	
	    		public GameScenePopupController GetPopupController => gameScenePopupController;
	    		public GameSceneUIManager GetGameSceneUI => gameSceneUI;
	    }
}	
