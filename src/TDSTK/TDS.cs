/*
 * Gives fixed physics layer numbers for players, AI units, shots, pickups, terrain and triggers,
 * and a static event for each battle happening, with one raiser per event. A raiser invokes its
 * event only when it has subscribers. Handlers run in subscription order, and one that throws
 * stops the rest and passes the exception back to the raiser.
 */
using System;

namespace TDSTK
{
	// Battle-wide layer numbers and events. Stateless: the raisers only invoke the events.
	public static class TDS
	{
		/// <summary>
		/// A layer mask is 1 shifted by the index, e.g. 1 &lt;&lt; 8 = 256 for the player layer.
		/// </summary>
		public static int GetLayerPlayer() { return 8; }
		public static int GetLayerAIUnit() { return 9; }
		public static int GetLayerShootObject() { return 10; }
		public static int GetLayerCollectible() { return 11; }
		public static int GetLayerTerrain() { return 12; }
		public static int GetLayerTrigger() { return 13; }

		/// <summary>
		/// Static events keep each subscriber until it unsubscribes, across scene loads too.
		/// </summary>
		public static event Action<Unit, float> OnCameraShake;
		public static event Action<UnitPlayer> OnPlayerRespawned;
		public static event Action<UnitPlayer, float> OnPlayerDamaged;
		public static event Action onPlayerResurgence;
		public static event Action<UnitPlayer> OnMainPlayerChanged;
		public static event Action<UnitPlayer> OnPlayerDestroyed;
		public static event Action<bool> OnGameOver;
		public static event Action<Unit, UnitWeaponGroup, Weapon> OnSwitchWeapon;
		public static event Action<Unit, UnitWeaponGroup, Weapon, int> OnNewWeapon;	// index 0: list replaced, -1: appended
		public static event Action<Unit, UnitWeaponGroup, FireState> OnFireFail;
		public static event Action<Unit> OnReloading;

		public static void CameraShake(Unit src, float amplitude) { OnCameraShake?.Invoke(src, amplitude); }
		public static void PlayerRespawned(UnitPlayer player) { OnPlayerRespawned?.Invoke(player); }
		public static void PlayerDamaged(UnitPlayer player, float damage) { OnPlayerDamaged?.Invoke(player, damage); }
		public static void PlayerResurgence() { onPlayerResurgence?.Invoke(); }
		public static void MainPlayerChanged(UnitPlayer player) { OnMainPlayerChanged?.Invoke(player); }
		public static void PlayerDestroyed(UnitPlayer player) { OnPlayerDestroyed?.Invoke(player); }
		public static void GameOver(bool won) { OnGameOver?.Invoke(won); }
		public static void SwitchWeapon(Unit unit, UnitWeaponGroup group, Weapon weapon) { OnSwitchWeapon?.Invoke(unit, group, weapon); }
		public static void NewWeapon(Unit unit, UnitWeaponGroup group, Weapon weapon, int index) { OnNewWeapon?.Invoke(unit, group, weapon, index); }
		public static void FireFail(Unit unit, UnitWeaponGroup group, FireState state) { OnFireFail?.Invoke(unit, group, state); }
		public static void Reloading(Unit unit) { OnReloading?.Invoke(unit); }
	}
}
