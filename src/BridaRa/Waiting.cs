/*
 * Shows and hides a persistent waiting overlay. The first Show instantiates a canvas prefab from
 * Resources, keeps it across scene loads and starts it hidden; after that, Show and Hide toggle
 * the canvas and its Animation component and update IsShowing.
 */
using UnityEngine;

namespace BridaRa {

	[RequireComponent( typeof( Canvas ) )]
	public class Waiting : MonoBehaviour {

		private const string ResourcePath = "Prefabs/WaitingCanvas";
		
		[SerializeField]
		private Canvas		canvas;
		[SerializeField]
		private Animation	anim;
		
		private		static	bool		_isInit;
		private		static	Waiting		_instance;
		private		static	bool		_isShowing;
		
		public static	bool IsShowing => _isShowing;
		
		public static	void Show() {
			CreateInstanceIfNeed();
			if ( !_instance ) {
				return;
			}
			_instance.DoShow();
		}
		
		public static	void Hide() {
			if ( !_instance ) {
				return;
			}
			_instance.DoHide();
		}

		private	static	void CreateInstanceIfNeed() {
			// Set only after the prefab is found to have a Waiting component, so a failed load is
			// retried on the next Show.
			if ( _isInit ) {
				return;
			}
			GameObject go = Instantiate( Resources.Load<GameObject>( ResourcePath ) );
			DontDestroyOnLoad( go );

			_instance = go.GetComponent<Waiting>();
			if ( !_instance ) {
				Debug.LogError( "Prefabs/WaitingCanvas没有挂接Waiting组件" );
				return;
			}
			_isInit = true;
			_instance.DoHide();
		}
		
		private	void DoShow() {
			canvas.enabled    =	true;
			anim.enabled	  =	true;
			_isShowing		  =	true;
		}
		
		private	void DoHide() {
			canvas.enabled    =	false;
			anim.enabled	  =	false;
			_isShowing		  =	false;
		}
	}
}
