/*
 * Turns joystick, keyboard, mouse and pointer events into commands on the main player unit. Each
 * frame, Update reads movement from the move joystick, with held keyboard axes replacing its
 * values, and applies it only while no touch aim is active. It then keeps the aim marker on the
 * player and handles the current manual aim mode. In Joystick mode the aim joystick's direction
 * and tilt place an aim point within the smaller of maxAimRange and the player's range. In Touch
 * mode, a raycast on pointer down records a point that becomes a continuous-fire aim once it has
 * been held for manualAimHoldTime without moving. Pointer events on the ultimate joystick record a
 * target point, block normal fire while held, and fire the ultimate on release.
 */
using TDSTK_UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerInput : MonoBehaviour, IManualAimTouchModeHandler
{
	public Camera mainCamera;
	public TDSTK.UnitPlayer player;
	public Joystick moveJoystick;
	public bool enableMouseKeyboardInput = true;

	//Manual aiming around the player
	public enum ManualAimMode
	{
		Joystick,
		Touch,
	}

	public float maxAimRange = 10;
	public float manualAimHoldTime = .15f;

	/// <summary>
	/// The property setter and SetManualAimMode both refresh the aim joystick's visibility;
	/// assigning the field directly does not.
	/// </summary>
	[SerializeField, HideInInspector] private ManualAimMode _manualAimMode;
	public ManualAimMode manualAimMode { get { return _manualAimMode; } set { _manualAimMode = value; UpdateManualAimJoystick(); } }
	public Joystick manualAimJoystick;
	public Transform manualAimMarker;
	public Transform manualAimMarkerArrow;
	public Joystick ultJoystick;

	private bool _boosting;
	private float _scrollCD;
	/// <summary>
	/// The marker's world height is taken in Awake so that following the player never changes its
	/// height.
	/// </summary>
	private float _manualAimMarkerPosY;

	private bool _isManualAimTouchDown;
	private Vector3 _manualAimTouchDownWorldPosition;
	/// <summary>
	/// Set to manualAimHoldTime on pointer down and reduced every Update in Touch mode; aiming
	/// starts once it reaches zero or below.
	/// </summary>
	private float _manualAimTouchDownCD;
	/// <summary>
	/// Horizontal distance from the player to the touch-down point; drags reuse it to keep the aim
	/// at that radius.
	/// </summary>
	private float _manualAimDistance;
	private bool _isManualAiming;
	
	private Vector3 _ultAimTouchDownWorldPosition;
	private float _ultAimDistance;
	private bool _ultAiming;

	/// <summary>
	/// Set by each ultimate drag; on release, a non-zero value fires at the recorded point instead
	/// of the nearest unit.
	/// </summary>
	private Vector2 _lastUltJoystickDirection;
	
	private void Awake()
	{
		var rectTransform = gameObject.GetComponent<RectTransform>();
		if (rectTransform)
		{
			rectTransform.localPosition = Vector3.zero;
		}
		
		if (manualAimMarker != null)
		{
			// Read before the marker is hidden.
			_manualAimMarkerPosY = manualAimMarker.transform.position.y;
			ShowManualAimMarker(false);
		}
		
		// Brings the aim joystick's visibility in line with the serialized mode at load.
		UpdateManualAimJoystick();
	}

	private void Start()
	{
		player = TDSTK.GameManager.GetMainPlayer();
		
		if (mainCamera == null)
		{
			mainCamera = Camera.main;
		}
	}

	private void Update()
	{
		// Retries every frame until GameManager has a main player; nothing else runs before then.
		if (player == null)
		{
			player = TDSTK.GameManager.GetMainPlayer();
			if (player == null)
			{
				return;
			}
		}

		if (player.IsDestroyed())
		{
			return;
		}

		var moveDirection = moveJoystick.Direction;
		moveDirection = ProcessMouseKeyboardInput(moveDirection);

		// While a touch aim is active, the player does not move.
		if (_isManualAiming == false && moveDirection.magnitude > 0)
		{
			player.Move(mainCamera, moveDirection);
		}
			
		ManualAimMarkerFollowPlayer();

		switch (_manualAimMode)
		{
			case ManualAimMode.Joystick:
			{
				if (manualAimJoystick && manualAimJoystick.Direction.magnitude > 0)
				{
					var direction = player.AimTurretToScreenSpaceDirection(mainCamera, manualAimJoystick.Direction);
					// With maxAimRange 10, a player range of 8 and a joystick tilt of 0.5, the
					// range is 8 and the aim point sits 4 units from the player.
					var range = Mathf.Min(maxAimRange, player.GetRange());
					_manualAimTouchDownWorldPosition = player.transform.position + direction * (range * manualAimJoystick.Direction.magnitude);
					SetManualAimToPosition(_manualAimTouchDownWorldPosition);
					ShowManualAimMarker(true);
				}
				else
				{
					player.CancelManualAim();
					ShowManualAimMarker(false);
				}
				break;
			}
			case ManualAimMode.Touch:
			{
				_manualAimTouchDownCD -= Time.deltaTime;
				// Requires the touch to be held, no movement, no aim already active, and the hold
				// time used up. Because _isManualAiming becomes true here, this runs only once per
				// press.
				if (_isManualAimTouchDown && moveDirection.magnitude == 0 && !_isManualAiming && _manualAimTouchDownCD <= 0)
				{
					_isManualAiming = true;
					ShowManualAimMarker(true);
					SetManualAimToPosition(_manualAimTouchDownWorldPosition);
					BeginContinuousFire();
				}
				break;
			}
		}
		
		if(_ultAiming)
		{
			if (ultJoystick.Direction.magnitude > 0)
			{
				ShowManualAimMarker(true);
			}
		}
	}

	private Vector2 ProcessMouseKeyboardInput(Vector2 moveDirection)
	{
		if (enableMouseKeyboardInput)
		{
			if (Input.GetButton("Horizontal"))
			{
				moveDirection.x = Input.GetAxisRaw("Horizontal");
			}

			if (Input.GetButton("Vertical"))
			{
				moveDirection.y = Input.GetAxisRaw("Vertical");
			}
            
			// Shift only controls boosting when the boost button is not held; otherwise
			// EndBoosting would run every frame and cancel the button's boost.
			if (!_boosting)
			{
				if (Input.GetKey(KeyCode.LeftShift))
				{
					player.BeginBoosting();
				}
				else
				{
					player.EndBoosting();
				}
			}

			// manualAimHoldTime is reused as the scroll cooldown, so the weapon changes at most
			// one step per interval.
			if (Input.GetAxisRaw("Mouse ScrollWheel") != 0 && _scrollCD <= 0)
			{
				player.ScrollWeapon(Input.GetAxis("Mouse ScrollWheel") > 0 ? 1 : -1);
				_scrollCD = manualAimHoldTime;
			}

			_scrollCD -= Time.deltaTime;
		}

		return moveDirection;
	}

	public void OnFireButton() { if (player == null) return;  player.FireToNearestUnit();  }
	public void OnReloadButton() { if (player == null) return;  player.Reload();  }
	public void OnAbilityButton() { if (player == null) return;  player.FireAbility();  }
	public void OnPrevWeapon() { if (player == null) return;  player.ScrollWeapon(-1);  }
	public void OnNextWeapon() { if (player == null) return;  player.ScrollWeapon(1);  }
	public void OnMenuButton() { UIMainControl.TogglePause(); }

	public void BeginContinuousFire()
	{
		if (player == null)
			return;
		player.BeginContinuousFire();
	}

	public void EndContinuousFire()
	{
		if (player == null)
			return;
		player.EndContinuousFire();
	}
	public void OnManualAimJoystickPointUp()
	{
		EndContinuousFire();
	}
	public void BeginBoosting()
	{
		if (player == null)
			return;
		player.BeginBoosting();
		_boosting = true;
	}
	public void EndBoosting()
	{
		if (player == null)
			return;
		player.EndBoosting();
		_boosting = false;
	}
	
	public void OnManualAimClick()
	{
		if (player == null)
			return;
		
		// A tap on the aim joystick with no tilt fires at the nearest unit.
		if (_manualAimMode == ManualAimMode.Joystick && manualAimJoystick.Direction.magnitude == 0)
		{
			OnFireButton();
		}
	}

	public void OnManualAimTouchModePointerDown(PointerEventData eventData)
	{
		if (player == null)
			return;

		if (_manualAimMode == ManualAimMode.Touch)
		{
			// If the ray hits nothing, nothing is recorded and no touch aim can start.
			if (Physics.Raycast(mainCamera.ScreenPointToRay(eventData.position), out var hit, float.PositiveInfinity))
			{
				_isManualAimTouchDown = true;
				_manualAimTouchDownCD = manualAimHoldTime;
				_manualAimTouchDownWorldPosition = hit.point;
				var playerPosition = player.transform.position;
				// The point is flattened to the player's height, so distance and aim stay
				// horizontal.
				_manualAimTouchDownWorldPosition.y = playerPosition.y;
				_manualAimDistance = (_manualAimTouchDownWorldPosition - playerPosition).magnitude;
			}
		}
	}

	public void OnManualAimTouchModePointerUp(PointerEventData eventData)
	{
		if (player == null)
			return;
		
		if (_manualAimMode == ManualAimMode.Touch)
		{
			_isManualAimTouchDown = false;
			
			if (_isManualAiming)
			{
				player.CancelManualAim();
				ShowManualAimMarker(false);
				EndContinuousFire();
			}
			
			_isManualAiming = false;
		}
	}

	public void OnManualAimTouchModeOnDrag(PointerEventData eventData)
	{
		if (player == null)
			return;
		
		if (_manualAimMode == ManualAimMode.Touch)
		{
			if (_isManualAiming)
			{
				// The drag direction comes from the move joystick, not the pointer, and the
				// touch-down distance is kept.
				var direction = player.ScreenDirectionToWorld(mainCamera, moveJoystick.Direction);
				_manualAimTouchDownWorldPosition = player.transform.position + direction * _manualAimDistance;
				SetManualAimToPosition(_manualAimTouchDownWorldPosition);
			}
		}
	}

	public void SetManualAimMode(ManualAimMode mode)
	{
		_manualAimMode = mode;
		UpdateManualAimJoystick();
	}

	private void ManualAimMarkerFollowPlayer()
	{
		if (manualAimMarker != null)
		{
			var playerPosition = player.transform.position;
			playerPosition.y = _manualAimMarkerPosY;
			manualAimMarker.position = playerPosition;
		}
	}

	private void ShowManualAimMarker(bool show)
	{
		if (manualAimMarker != null)
		{
			manualAimMarker.gameObject.SetActive(show);
		}
	}

	private void UpdateManualAimJoystick()
	{
		if (manualAimJoystick != null)
		{
			// The aim joystick is shown only in Joystick mode.
			manualAimJoystick.gameObject.SetActive(_manualAimMode == ManualAimMode.Joystick);
		}
	}

	private void SetManualAimToPosition(Vector3 worldPos)
	{
		player.ManualAimToWorldPosition(worldPos);
		UpdateManualAimMarkerArrowDir(worldPos);
	}

	private void UpdateManualAimMarkerArrowDir(Vector3 worldPos)
	{
		if (manualAimMarkerArrow != null)
		{
			var direction = (worldPos - player.transform.position).normalized;
			manualAimMarkerArrow.rotation = Quaternion.LookRotation(direction);
		}
	}

	public void OnULTJoystickPointerDown(PointerEventData eventData)
	{
		// Ultimate pointer events are ignored while the ultimate joystick component is disabled.
		if (player == null || ultJoystick.enabled == false)
			return;

		if (Physics.Raycast(mainCamera.ScreenPointToRay(eventData.position), out var hit, float.PositiveInfinity))
		{
			_ultAiming = true;
			_ultAimTouchDownWorldPosition = hit.point;
			var playerPosition = player.transform.position;
			_ultAimTouchDownWorldPosition.y = playerPosition.y;
			_ultAimDistance = (_ultAimTouchDownWorldPosition - playerPosition).magnitude;
			// Normal fire stays off from pointer down until release, which turns it back on.
			player.DisableFire();
		}
	}
	
	public void OnULTJoystickPointerUp(PointerEventData eventData)
	{
		if (player == null || ultJoystick.enabled == false)
			return;

		player.CancelManualAim();
		ShowManualAimMarker(false);
		_ultAiming = false;
		player.EnableFire();
		
		// Any tilt recorded during the drag fires at the stored point; a release with no drag
		// fires at the nearest unit.
		if (_lastUltJoystickDirection.magnitude > 0)
		{
			player.FireULT(_ultAimTouchDownWorldPosition);
		}
		else
		{
			player.FireULTToNearestUnit();
		}
		// Cleared once used, so a later release without a drag does not reuse this one's direction.
		_lastUltJoystickDirection = Vector2.zero;
	}
	
	public void OnULTJoystickDrag(PointerEventData eventData)
	{
		if (player == null || ultJoystick.enabled == false)
			return;

		if (_ultAiming)
		{
			var direction = player.ScreenDirectionToWorld(mainCamera, ultJoystick.Direction);
			_ultAimTouchDownWorldPosition = player.transform.position + direction * _ultAimDistance;
			SetManualAimToPosition(_ultAimTouchDownWorldPosition);
		}

		// Recorded whether or not the pointer-down raycast started aiming.
		_lastUltJoystickDirection = ultJoystick.Direction;
	}

	private void OnDrawGizmos()
	{
		// In the editor, draws a wire sphere of radius 3 at each active aim point.
		Gizmos.color = new Color(1, 0, 0);
		if (_isManualAiming)
		{
			Gizmos.DrawWireSphere(_manualAimTouchDownWorldPosition, 3);
		}
		
		if (_ultAiming)
		{
			Gizmos.DrawWireSphere(_ultAimTouchDownWorldPosition, 3);
		}
	}
}
