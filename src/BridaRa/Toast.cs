/*
 * Shows a single message toast on a persistent canvas, created from a Resources prefab on first
 * use and kept across scene loads. Every Show kills the running DOTween sequence and builds a new
 * one: fade in, wait, fade out, then the hide callback, which disables the canvas. Hide fades out
 * early and runs the same callback. One static callback slot is shared, so a new Show replaces a
 * callback that has not yet run.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BridaRa {

	[RequireComponent( typeof( Canvas ) )]
	public class Toast : MonoBehaviour {

		public Canvas canvas;
		public Text messageText;
		public CanvasGroup toastCanvasGroup;

		public delegate void ToastCallBack();
		private static ToastCallBack _onHideCallback;

		private const string ResourcePath = "Prefabs/ToastCanvas";
		private const float DefaultStayDuration = 2;
		private const float DefaultFadeDuration = 0.2f;

		private static bool   _isInit;
		private static Toast  _instance;
		private        Sequence _sequence;
		private	static	bool _isShowing;
		
		public static	bool IsShowing => _isShowing;
		
		public static void Show(string message, float stayDuration = DefaultStayDuration, float fadeDuration = DefaultFadeDuration, 
			ToastCallBack onHideCallback = null) {
			CreateInstanceIfNeed();
			// Null when the prefab lacks a Toast component; the call then does nothing.
			if ( !_instance ) {
				return;
			}
			_instance.ShowToast( message, stayDuration, fadeDuration, onHideCallback );
		}
		
		public static void Show(string message, ToastCallBack onHideCallback) {
			CreateInstanceIfNeed();
			if ( !_instance ) {
				return;
			}
			_instance.ShowToast( message, DefaultStayDuration, DefaultFadeDuration, onHideCallback );

		}
		
		public static void Hide(float fadeDuration = DefaultFadeDuration ) {
			if ( !_instance ) {
				return;
			}
			_instance.HideToast(fadeDuration);
		}
			
		private static void CreateInstanceIfNeed() {
			if ( _instance ) {
				return;
			}
			GameObject go = Instantiate( Resources.Load<GameObject>( ResourcePath ) );
			DontDestroyOnLoad( go );

			_instance = go.GetComponent<Toast>();
			if ( !_instance ) {
				Debug.LogError( "Prefabs/ToastCanvas没有挂接Toast组件" );
				return;
			}
			// Starts hidden, with alpha 0 and the canvas disabled, without fading.
			_instance.HideToast( 0 );
		}

		private void ShowToast( string message, float stayDuration = DefaultStayDuration, 
			float fadeDuration = DefaultFadeDuration, ToastCallBack onHideCallback = null ) {
			KillSequence();

			canvas.enabled			= true;
			messageText.text		= message;
			_sequence	= DOTween.Sequence();

			// A fade duration of 0 skips the tweens and sets alpha directly.
			if ( fadeDuration != 0 ) {
				toastCanvasGroup.alpha = 0f;
				_sequence.Append( toastCanvasGroup.DOFade( 1f, fadeDuration ) );
			}
			else {
				toastCanvasGroup.alpha = 1f;
			}

			// A stay duration of 0 keeps the toast up until Hide is called, which runs the callback.
			_onHideCallback = onHideCallback;
			if ( stayDuration != 0 ) {
				// With the defaults the toast fades in for 0.2 s, stays 2 s and fades out for 0.2
				// s, so the callback fires at 2.4 s.
				_sequence.AppendInterval( stayDuration );
				if ( fadeDuration != 0 ) {
					_sequence.Append( toastCanvasGroup.DOFade( 0f, fadeDuration ) );
				}
				_sequence.AppendCallback( DoOnHideCallback );
			}
			_isShowing	= true;
		}

		private	void	HideToast( float fadeDuration = DefaultFadeDuration ) {
			KillSequence();
			if ( fadeDuration != 0 ) {
				// The canvas is disabled in the callback, after the fade ends; a new Show kills the fade.
				_sequence	= DOTween.Sequence().Append( toastCanvasGroup.DOFade( 0f, fadeDuration ).OnComplete( DoOnHideCallback ) );
			}
			else {
				toastCanvasGroup.alpha = 0f;
				DoOnHideCallback();
			}

			// IsShowing turns false at once, before the fade finishes.
			_isShowing = false;
		}

		private	void	KillSequence() {
			if ( _sequence != null ) {
				_sequence.Kill();
				_sequence = null;
			}
		}

		/// <summary>
		/// Clearing the slot keeps a later Hide from running the same callback again.
		/// </summary>
		private void DoOnHideCallback() {
			if ( _onHideCallback != null ) {
				_onHideCallback();
				_onHideCallback = null;
			}

			canvas.enabled = false;
		}
	}
}
