/*
 * Drives a Cinemachine follow camera: each frame it eases the framing transposer's distance toward
 * a target set by match state and the main player, keeps the target group on that player, and
 * shakes the camera. A flag set by match-end or resurgence events and cleared on game over
 * switches from a fixed zoomed-out distance to player-driven zoom.
 */
using UnityEngine;
using Cinemachine;
using MoreMountains.FeedbacksForThirdParty;

using BridaRa;

namespace TDSTK {
	public class CameraControl : MonoBehaviour {
		public CinemachineVirtualCamera virtualCamera;
		public CinemachineTargetGroup targetGroup;

		public bool enableDynamicZoom=true;
		public float zoomNormalizeFactor=3;
		public float zoomSpeed=2;
		public float ultZoomFactor=0.5f;
		public float matchZoomFactor=30f;

		public float defaultShakerDuration = 0.2f;
		public float defaultShakerAmplitude = 1.5f;
		public float defaultShakerFrequency = 20f;
		public float hitShakerDuration = 0.2f;
		public float hitShakerAmplitude = 1.5f;
		public float hitShakerFrequency = 20f;
		
		public MMCinemachineCameraShaker cameraShaker;

		float _defaultCameraDistance;
		CinemachineFramingTransposer _framingTransposer;

		bool _matchEnd;

		void Awake(){
			if (virtualCamera){
				_framingTransposer=virtualCamera.GetCinemachineComponent<CinemachineFramingTransposer>();
				if (_framingTransposer){
					// The starting distance is captured once here and every zoom target is
					// computed from it; without a transposer, zoom does nothing.
					_defaultCameraDistance=_framingTransposer.m_CameraDistance;
				}
			}
		}

		void OnEnable(){
			TDS.OnCameraShake+=CameraShake;
			TDS.OnPlayerRespawned+=OnPlayerRespawn;
			TDS.OnPlayerDamaged+=Hit;
			TDS.onPlayerResurgence+=onMatchEnd;
			EventManager.AddListener(GameUIEvent.MatchingEnd, onMatchEnd);
			EventManager.AddListener<bool>(GameEvent.GameOver, onGameEnd);
		}
		void OnDisable(){
			TDS.OnCameraShake-=CameraShake;
			TDS.OnPlayerRespawned-=OnPlayerRespawn;
			TDS.OnPlayerDamaged-=Hit;
			TDS.onPlayerResurgence-=onMatchEnd;
			EventManager.RemoveListener(GameUIEvent.MatchingEnd, onMatchEnd);
			EventManager.RemoveListener<bool>(GameEvent.GameOver, onGameEnd);
		}

		void onMatchEnd(){
			_matchEnd = true;
		}
		
		void onGameEnd(bool won){
			_matchEnd = false;
		}
		
		void OnPlayerRespawn(UnitPlayer player){ UpdateTargetGroup(player); }

		void Update(){
			DynamicZoom();
		}

		void DynamicZoom(){
			if (!_framingTransposer) return;

			// Before the flag is set the target is default plus matchZoomFactor, e.g. 10+30=40;
			// afterwards, with velocity 6 and zoomNormalizeFactor 3 it is 10*(1+6/3)=30, or
			// 10*1.5=15 while the ultimate fires.
			var targetDistance=_framingTransposer.m_CameraDistance;
			if (!_matchEnd){
				targetDistance=_defaultCameraDistance + matchZoomFactor;
			} else {
				var player=GameManager.GetMainPlayer();
				if (player){
					if (player.isULTFiring()){
						targetDistance=_defaultCameraDistance*(1+ultZoomFactor);
					} else {
						targetDistance=_defaultCameraDistance*(1+player.GetVelocity()/zoomNormalizeFactor);
					}
				
					UpdateTargetGroup(player);
				}
			}

			if (enableDynamicZoom){
				// Each frame moves only part of the gap, so the zoom eases in.
				_framingTransposer.m_CameraDistance=Mathf.Lerp(_framingTransposer.m_CameraDistance, targetDistance, Time.deltaTime*zoomSpeed);
			}
		}

		void UpdateTargetGroup(UnitPlayer player){
			if (player){
				// Overwrites slot zero, so the group must already hold at least one target.
				targetGroup.m_Targets[0].target=player.transform;
			}
		}

		public void CameraShake(Unit source, float amplitude){
			// Zero amplitude and shakes from units other than the main player are ignored.
			if (amplitude==0 || source!=GameManager.GetMainPlayer() || cameraShaker == null) return;
			cameraShaker.ShakeCamera(defaultShakerDuration, amplitude, defaultShakerFrequency);
		}
		
		void Hit(UnitPlayer player, float dmg){
			if (cameraShaker == null) return;
			// Damage amount is ignored; every hit uses the fixed hit shake settings.
			cameraShaker.ShakeCamera(hitShakerDuration, hitShakerAmplitude, hitShakerFrequency);
		}

	}
}
