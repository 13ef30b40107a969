/*
 * Holds a dialog's data and close callback; CloseView runs the BeforeCloseView hook, then hands
 * closing to the owning DialogManager or, without one, destroys the dialog itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BridaRa.Dialog
{
	public class DialogBase : MonoBehaviour
	{
		public delegate void OnDialogCloseEvent(DialogBase dialog);

		
		[HideInInspector] public DialogManager dialogManager;
		public OnDialogCloseEvent onDialogClose;
		
		private	object _data;

		public	T GetData<T>() where T : class {
			// Throws InvalidCastException if the stored object is not a T.
			return (T) _data;
		}

		public	void SetData<T>(T value) where T : class {
			_data = value;
		}

		public	void CloseView() {
			BeforeCloseView();
			if (dialogManager) {
				dialogManager.CloseView();
			}
			else {
				Destroy(gameObject);
			}
		}

		public	void CallOnClose() {
			onDialogClose?.Invoke(this);
		}

		public virtual	void	BeforeCloseView() {
		}
		
		public virtual	void	AfterPopup() {
		}
	}
}
