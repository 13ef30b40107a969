/*
 * Spawns one canvas per dialog from a prefab under Resources. It instantiates the dialog prefab
 * into its content transform and links the two, so closing the dialog destroys the whole canvas.
 * Opening applies the options, shows or hides the black mask and plays the content animation
 * forward; AfterPopup runs and the static open count goes up only when that animation ends.
 * Closing plays the same clip backwards, then destroys the canvas, lowers the count and calls the
 * dialog's close callback. Without popup animation or an Animation component, both callbacks run
 * at once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BridaRa.Dialog;

namespace BridaRa.Dialog {

	[RequireComponent( typeof( Canvas ) )]
	public class DialogManager : MonoBehaviour {

		#region 静态
		public class Option {
			public	bool showPopupAnim	=	true;
			public	bool hideBlackMask;
			public	bool clickBlackMarkToClose;
		}
		
		/// <summary>
		/// Options passed to _OpenDialog are copied field by field, so later edits to the caller's
		/// Option object have no effect.
		/// </summary>
		private readonly Option _option	=	new Option();

		private const string ResourcePath = "Prefabs/DialogManagerCanvas";

		private	static	int _openingDialogCount;

		public	static	int	OpeningDialogCount => _openingDialogCount;
		#endregion
		
		
		/// <summary>
		/// Chooses the horizontal canvas prefab for dialogs opened after it is set; dialogs that
		/// are already open keep their canvas.
		/// </summary>
		public	static	bool isHorizontal;

		private	const string ResourcePathH = "Prefabs/DialogManagerCanvasH";

		public	static	DialogBase OpenDialog(GameObject dialogPrefab) {
			return OpenDialogWithData<object>( dialogPrefab, null, null ,null );
		}
		
		public	static	DialogBase OpenDialog(GameObject dialogPrefab, DialogBase.OnDialogCloseEvent onDialogCloseEvent) {
			return OpenDialogWithData<object>( dialogPrefab, null, onDialogCloseEvent ,null );
		}
		
		public	static	DialogBase OpenDialog(GameObject dialogPrefab, Option option) {
			return OpenDialogWithData<object>( dialogPrefab, null, null, option );
		}
		
		public	static	DialogBase OpenDialogWithData<T>(GameObject dialogPrefab, T data, Option option ) where T : class {
			return	OpenDialogWithData<T>( dialogPrefab, data, null, option );
		}

		public	static	DialogBase OpenDialogWithData<T>(GameObject dialogPrefab, T data = null, DialogBase.OnDialogCloseEvent onDialogCloseEvent = null, Option option = null ) where T : class {
			string resourcePath = ResourcePath;
			if (isHorizontal) {
				resourcePath    = ResourcePathH;
			}
			GameObject go = Instantiate( Resources.Load<GameObject>( resourcePath ) );
			// Each call creates a new canvas; nothing reuses an existing manager.
			return go.GetComponent<DialogManager>()._OpenDialog(dialogPrefab, data, onDialogCloseEvent, option );
		}

		private	DialogBase _OpenDialog<T>(GameObject dialogPrefab, T data = null, DialogBase.OnDialogCloseEvent onDialogCloseEvent = null, Option option = null) where T: class {
			GameObject go = Instantiate( dialogPrefab, content, false );
			DialogBase dialog = go.GetComponent<DialogBase>();
			// If the prefab has no DialogBase, both the new canvas and the dialog object are
			// destroyed and null is returned.
			if ( !dialog ) {
				Debug.LogError( "异常: 不是DialogBase的视图实例:" + go.name );
				Destroy( gameObject );
				Destroy( go );
				return null;
			}
			_dialog = dialog;
			
			_dialog.dialogManager = this;

			if ( option != null ) {
				_option.hideBlackMask        = option.hideBlackMask;
				_option.showPopupAnim        = option.showPopupAnim;
				_option.clickBlackMarkToClose= option.clickBlackMarkToClose;
			}

			dialog.onDialogClose = onDialogCloseEvent;

			dialog.SetData(data);
			dialog.gameObject.SetActive(true);

			blackMark.gameObject.SetActive( !_option.hideBlackMask );
			
			PlayDefaultAnim( false, () => {
				_openingDialogCount	++;
				dialog.AfterPopup();
			});
			return dialog;
		}

		[SerializeField] private Image	 blackMark;
		[SerializeField] private Transform content;
		[SerializeField] private Canvas	 canvas;

		private DialogBase  _dialog;

		private	Animation _contentAnimation;
		private AnimationState _state;
		private	CanvasGroup			_blackMarkCanvasGroup;
		private	bool				_isClosing;

		private void Awake() {
			_contentAnimation	=	content.GetComponent<Animation>();
			if ( _contentAnimation ) {
				_state	=	_contentAnimation[ _contentAnimation.clip.name ];
			}
			_blackMarkCanvasGroup	=	blackMark.GetComponent<CanvasGroup>();
		}

		public	void OnBlackMaskClick() {
			if ( _option.clickBlackMarkToClose ) {
				CloseView();
			}
		}

		public	void CloseView() {
			// Closes once: a second call during the closing animation does nothing.
			if ( _isClosing ) {
				return;
			}
			_isClosing	=	true;
			PlayDefaultAnim( true, () =>
			{
				Destroy( gameObject );
				_openingDialogCount	--;
				_dialog.CallOnClose();
			} );
		}

		private	void PlayDefaultAnim( bool isReversePlay, UnityEngine.Events.UnityAction action) {
			if ( _option.showPopupAnim && _contentAnimation ) {
				if ( _contentAnimation ) {
					_contentAnimation.Stop();
					if ( isReversePlay ) {
						// Reverse playback starts at the clip's end with speed -1, so a 0.3 s clip
						// runs from 0.3 back to 0.
						_state.time	=	_state.length;
						_state.speed	=	-1;
					}
					else {
						_state.time		=	0;
						_state.speed	=	1;
					}
					_contentAnimation.Play(PlayMode.StopAll );
					StartCoroutine( YieldAniFinish(action) );
				}
				if ( _blackMarkCanvasGroup ) {
					// The mask fades in step with the clip, using the clip's length as the tween
					// duration.
					_blackMarkCanvasGroup.DOFade( isReversePlay ? 0 : 1, _state.length );
				}
			}
			else {
				action.Invoke();
			}
		}

		/// <summary>
		/// Polls each frame until the Animation stops playing, then runs the callback.
		/// </summary>
		private	System.Collections.IEnumerator YieldAniFinish(UnityEngine.Events.UnityAction action) {
			while ( _contentAnimation.isPlaying ) {
				yield return null;
			}

			action.Invoke();
		}

		public	Canvas GetCanvas() {
			return canvas;
		}
	}
}
