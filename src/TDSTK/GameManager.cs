/*
 * Acts as the scene-wide game coordinator: one instance registers itself in Awake and static
 * methods read or change its lives, score, currencies, timer, game state and main player,
 * returning fixed defaults when no instance exists. Awake sets shoot-object collision rules,
 * resets the unit trackers and adds the game-mode component chosen by gameMode, which later backs
 * GetLevel, AddLevel and StagePass. A player death runs through PlayerDestroyed: a wingman check
 * first, then a life is lost and the game either ends or the player respawns after a delay.
 * Spawning creates the player inactive, and ActivateRespawnPlayer later moves it to _respawnPoint
 * and shows it. Game over, resurrection and portal display change _gameState, which the timer and
 * other callers poll.
 */
using UnityEngine;
using System.Collections;

using BridaRa;
using UsingMyUI.Scripts.Data;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

namespace TDSTK {

	/// <summary>
	/// Units, scoring and the objective are reported here through static wrappers that call into
	/// the single instance held in _instance.
	/// </summary>
	[RequireComponent(typeof(DamageTable))]

	public class GameManager : MonoBehaviour
	{
		/// <summary>
		/// Scene name loaded by LoadMainMenu.
		/// </summary>
		public static string MainMenu = "DemoUI";

		/// <summary>
		/// Starts as Paused, so IsGamePlaying is false and the timer does not count until
		/// ResumeGame sets Playing.
		/// </summary>
		private GameState _gameState = GameState.Paused;

		private static GameManager _instance;
		public ObjectiveTracker objective;
		
		public bool enableTimer;
		public float timerDuration;
		public int playerLife;
		
		public Transform startPoint;
		public bool enableAbility;
		public bool enableAltFire;
		public bool enableContinuousFire = true;
		public bool enableAutoReload = true;
		public bool enableAutoFire = true;
		
		public bool friendly;
		public bool shootObject = true;
		public bool collectible;
		
		public GameMode.GameModeType gameMode;
		
		private bool _timesUp;
		private float _remainingDuration;
		public float remainingDuration { get { return _remainingDuration; } }
		
		private Vector3 _respawnPoint;
		private bool _respawning;
		
		private int _score;
		
		public int gold;
		public int diamond;
		public int fragment;

		public GameObject portal;

		private UnitPlayer _mainPlayer;
		
		private bool _gameOver;

		/// <summary>
		/// Starts at -1 and GetUnitInstanceID pre-increments it, so the first unit gets 0, the next
		/// 1, and so on.
		/// </summary>
		private int _unitInstanceID = -1;  //give an id to each unit upon spawn
		
		private GameMode.GameModeBase _gameMode;
		public static GameManager GetInstance(){ return _instance; }

		//================================================ UNITY
		
		private void Awake ()
		{
			_instance = this;
			
			// IgnoreLayerCollision takes true to mean ignore, so each flag is negated: shootObject
			// false makes shoot objects pass through each other.
			Physics.IgnoreLayerCollision(TDS.GetLayerShootObject(), 
				TDS.GetLayerShootObject(), !shootObject);
			Physics.IgnoreLayerCollision(TDS.GetLayerShootObject(), 
				TDS.GetLayerCollectible(), !collectible);
			
			// Shoot objects never collide through physics with the terrain or trigger layers,
			// whatever the flags say.
			Physics.IgnoreLayerCollision(TDS.GetLayerShootObject(), TDS.GetLayerTerrain(), true);
			Physics.IgnoreLayerCollision(TDS.GetLayerShootObject(), TDS.GetLayerTrigger(), true);
			
			// These trackers are static, so they are reset here and again in OnDestroy.
			UnitTracker.Clear();
			UnitSpawnerTracker.Clear();
			
			// Picks the game-mode component from the enum. Stage mode also receives the
			// objective's stage count, so objective must be assigned for that mode.
			switch(gameMode){
			case GameMode.GameModeType.Boss: _gameMode = gameObject.AddComponent<GameMode.BossMode>(); break;
			case GameMode.GameModeType.Waves: _gameMode = gameObject.AddComponent<GameMode.WavesMode>(); break;
			case GameMode.GameModeType.EndlessRoad: _gameMode = gameObject.AddComponent<GameMode.EndlessRoadMode>(); break;
			case GameMode.GameModeType.Stage: _gameMode = gameObject.AddComponent<GameMode.StageMode>(); (_gameMode as GameMode.StageMode)?.SetStage(objective.stageCount); break;
			}
		}
		
		private void OnDestroy(){
			UnitTracker.Clear();
			UnitSpawnerTracker.Clear();
		}
		
		private void Start(){
			// The countdown coroutine runs only when the timer is enabled; otherwise TimesUp stays
			// false.
			if(enableTimer) StartCoroutine(TimerCountDown());
		}
		
		
		
		//================================================ 
		
		
		public static UnitPlayer GetMainPlayer () { return (_instance==null ? null : _instance._mainPlayer); }
		
		public static void SetMainPlayer (UnitPlayer newPlayer ){ if(_instance!=null) _instance._SetMainPlayer(newPlayer); }
		private void _SetMainPlayer (UnitPlayer newPlayer ){
			_mainPlayer = newPlayer;
			
			// Lets TDS tell listeners that the main player changed.
			TDS.MainPlayerChanged(_mainPlayer);
		}
		
		
		//================================================ TIMER ================================================ TIMER
		
		
		public static bool EnableTimer(){ return _instance!=null && _instance.enableTimer; }
		public static bool TimesUp () { return _instance!=null && _instance._timesUp; }
		
		public static float GetRemainingDuration () { return (_instance==null ? 0 : _instance._remainingDuration); }
		
		
		//================================================ LIFE ================================================ LIFE
			
		
		public static int GetPlayerLife () { return (_instance==null ? 1 : _instance.playerLife); }
		public static void GainLife () {
			if(_instance==null) return;
			
			_instance.playerLife++;
		}
		
		public static void SetRespawnPoint (Vector3 pos) { if(_instance!=null) _instance._respawnPoint=pos; }
		
		
		//================================================ SCORE ================================================ SCORE
		
		
		public static int GetScore () { return (_instance==null ? 0 : _instance._score); }
		public static void GainScore(int value){
			if(_instance==null) return;
			
			// The score gain is scaled by the player's multiplier and rounded to the nearest
			// integer, with halves going to the even number: 10 points at 1.25 gives 12.5, which
			// becomes 12.
			_instance._score += (int)Mathf.Round(value * GetMainPlayer().GetScoreMultiplier());
			
			// Lets the objective react to the new score.
			if(_instance.objective!=null) _instance.objective.GainScore();
		}
		
		//================================================ Gold ================================================ Gold
		
		
		public static int GetGold () { return (_instance==null ? 0 : _instance.gold); }
		
		public static void GainGold(int value)
		{
			if(_instance==null) return;
			
			// The value is already an int, so rounding leaves it as is; GainDiamond and
			// GainFragment work the same way.
			_instance.gold += (int)Mathf.Round(value);
		}
		
		//================================================ Diamond ================================================ Diamond
		
		
		public static int GetDiamond () { return (_instance==null ? 0 : _instance.diamond); }
		
		public static void GainDiamond(int value)
		{
			if(_instance==null) return;
			
			_instance.diamond += (int)Mathf.Round(value);
		}
		
		//================================================ Fragment ================================================ Fragment
		
		
		public static int GetFragment () { return (_instance==null ? 0 : _instance.fragment); }
		
		public static void GainFragment(int value)
		{
			if(_instance==null) return;
			
			_instance.fragment += (int)Mathf.Round(value);
		}

		//================================================ Collectibles ================================================ Collectibles
		public static void CollectibleCollected (Collectible item) { 
			if(_instance==null) return; _instance.objective.ColletibleCollected(item); }
		
		//================================================ Abilities And Objective ================================================ Abilities And Objective
		
		
		public static bool EnableAbility () {return (_instance==null ? false : _instance.enableAbility); }
		public static bool EnableAltFire () {return (_instance==null ? false : _instance.enableAltFire); }
		
		/// <summary>
		/// With no instance these settings default to true, unlike the ability and alt-fire
		/// settings, which default to false.
		/// </summary>
		public static bool EnableContinuousFire () {return (_instance==null ? true : _instance.enableContinuousFire); }
		public static bool EnableAutoReload () {return (_instance==null ? true : _instance.enableAutoReload); }
		public static bool EnableAutoFire () {return (_instance==null ? true : _instance.enableAutoFire); }
		
		public static void SetEnableAutoFire (bool v) { if(_instance!=null) _instance.enableAutoFire = v; }
		
		/// <summary>
		/// These getters return the same flags Awake used to set the layer collisions.
		/// </summary>
		public static bool ShootObjectHitFriendly () { return (_instance==null ? false : _instance.friendly); }
		public static bool ShootObjectHitShootObject () { return (_instance==null ? true : _instance.shootObject); }
		public static bool ShootObjectHitCollectible () { return (_instance==null ? false : _instance.collectible); }
		
		static public void UnitSpawnerCleared (UnitSpawner spawner){
			if(_instance==null) return;
			_instance._UnitSpawnerCleared(spawner);
		}
		public void _UnitSpawnerCleared (UnitSpawner spawner){
			if(_instance==null) return;
			objective.SpawnerCleared(spawner);
		}
		
		
		static public void UnitDestroyed (Unit unit){
			if(_instance==null) return;
			_instance._UnitDestroyed(unit);
		}
		public void _UnitDestroyed (Unit unit){
			if(_instance==null) return;
			
			objective.UnitDestroyed(unit);
		}
		
		
		static public void PlayerDestroyed (UnitPlayer player){ if(_instance!=null) _instance._PlayerDestroyed(player); }
		/// <summary>
		/// Runs on every player death. TDS is notified first, then the checks below decide whether
		/// a life is lost.
		/// </summary>
		public void _PlayerDestroyed (UnitPlayer player){
			
			TDS.PlayerDestroyed(player);
			
			// While a respawn is still pending, further deaths cost no life.
			if(_respawning) return;
			
			//check for winman
			if(IsWingMan(player)) return;
			
			// A life is lost only when the dying unit was not a wingman and no wingman could take
			// over.
			playerLife--;
			
			if(playerLife <= 0)
			{
				GameOver(false);
				return;
			}
			else
			{
				// Respawns a copy of the dying player after one second. Passing _mainPlayer as the
				// prefab works because Unity defers Destroy until the end of the frame, so
				// Instantiate still copies the live object.
				_SpawnMainPlayer(_mainPlayer, _mainPlayer.transform, 1);
			}
		}
		
		
		static public void SpawnMainPlayer (UnitPlayer newPlayer, Transform spawnPoint=null, float delayShow=0, bool overrideRespawnPoint=false){ if(_instance!=null) _instance._SpawnMainPlayer(newPlayer, spawnPoint, delayShow, overrideRespawnPoint); }
		static public void SpawnMainPlayer (UnitPlayer newPlayer, Vector3 spawnPos, Quaternion spawnRot, float delayShow=0, bool overrideRespawnPoint=false){ if(_instance!=null) _instance._SpawnMainPlayer(newPlayer, spawnPos, spawnRot, delayShow, overrideRespawnPoint); }
		
		private void _SpawnMainPlayer (UnitPlayer newPlayer, Transform spawnPoint=null, float delayShow=0, bool overrideRespawnPoint=false){
			Vector3 pos;
			Quaternion rot;
			
			if(spawnPoint!=null){
				pos=spawnPoint.position;
				rot=spawnPoint.rotation;
			}
			else if(startPoint==null){
				pos=Vector3.zero;
				rot=Quaternion.identity;
			}
			else{
				pos=startPoint.position;
				rot=startPoint.rotation;
			}
			
			// Only the very first spawn records its position as the respawn point; later spawns
			// keep the old point unless overrideRespawnPoint is set.
			if(_mainPlayer==null) SetRespawnPoint(pos);
			
			_SpawnMainPlayer(newPlayer, pos, rot, delayShow, overrideRespawnPoint);
		}
		
		private void _SpawnMainPlayer (UnitPlayer newPlayer, Vector3 spawnPos, Quaternion spawnRot, float delayShow=0, bool overrideRespawnPoint=false){
			// Any existing player is removed before its replacement is instantiated, so only one
			// main player exists.
			if(_mainPlayer) Destroy(_mainPlayer.gameObject);
			GameObject playerObject = Instantiate(newPlayer.gameObject, spawnPos, spawnRot);
			_mainPlayer = playerObject.GetComponent<UnitPlayer>();
			
			// Each spawn starts at full hit points with all effects cleared.
			_mainPlayer.hitPoint=_mainPlayer.GetFullHitPoint();
			_mainPlayer.ClearAllEffect();
			
			// The player stays hidden until ActivateRespawnPlayer turns it on.
			playerObject.SetActive(false);
			
			// Wingman takeover passes true, so the new player appears where the wingman was and
			// not at the stored point.
			if(overrideRespawnPoint) _respawnPoint=spawnPos;
			
			StartCoroutine(ActivateRespawnPlayer(delayShow));
		}
		
		private IEnumerator ActivateRespawnPlayer(float delay=1){
			// Guards _PlayerDestroyed until the player is shown again.
			_respawning=true;
			
			yield return new WaitForSeconds(delay);
			
			// The position is replaced by _respawnPoint, so spawnPos only counts when it was
			// stored as that point.
			_mainPlayer.cachedTransform.position = _respawnPoint;
			_mainPlayer.cachedGameObject.SetActive(true);
			
			_respawning=false;
			
			TDS.PlayerRespawned(_mainPlayer);
		}
		
		//================================================ UNIT
		public static int GetUnitInstanceID(){ return (_instance==null ? -1 : ++_instance._unitInstanceID ); }
		
		
		//================================================ GAME
		
		public string nextScene = "";
		public static void LoadMainMenu(){ LoadScene(MainMenu); }
		public static void LoadNextScene(){ LoadScene(_instance.nextScene); }
		public static void RestartScene(){ LoadScene(SceneManager.GetActiveScene().name); }
		public static void LoadScene (string sceneName) {
			// An empty scene name is ignored, so LoadNextScene does nothing when nextScene is
			// unset.
			if (sceneName == "") return;
			
			// Resets time scale before loading, so a pause that set it to zero does not carry into
			// the new scene.
			Time.timeScale=1;
			SceneManager.LoadScene(sceneName);
		}
		
		
		/// <summary>
		/// With no instance, all three state queries return true.
		/// </summary>
		static public bool IsGamePlaying(){ return _instance==null || _instance._gameState==GameState.Playing; }
		static public bool IsGamePaused(){  return _instance==null || _instance._gameState==GameState.Paused; }
		static public bool IsGameOver(){  return _instance==null || _instance._gameState==GameState.GameOver; }
		
		static public void PauseGame(){ _instance._gameState = GameState.Paused; }
		static public void ResumeGame(){ _instance._gameState = GameState.Playing; }
		
		
		//helper function for checking ending condition
		private IEnumerator TimerCountDown () {
			_remainingDuration = timerDuration;
			// Time only counts down while the game is Playing: a pause holds the inner loop, so
			// pauses do not use up the timer.
			while(_remainingDuration>0){
				while(!IsGamePlaying()) yield return null;
				
				_remainingDuration -= Time.deltaTime;
				yield return null;
			}
			
			_timesUp = true;
			// Once time runs out, the objective decides whether the game is won or lost.
			objective.CheckObjectiveComplete();
		}
		
		
		static public void GameOver(bool won){
			
			if (_instance == null) return;
            // A coroutine cannot start on an inactive object, so GameOver does nothing when the
            // manager is inactive.
            if (!_instance.gameObject.activeInHierarchy) return;
			// The broadcast happens on every call, but the _gameOver flag in _GameOver lets only
			// the first call reach TDS.GameOver.
			EventManager.Broadcast(GameEvent.GameOver, won);
			_instance.StartCoroutine(_instance._GameOver(won));
		}
		private IEnumerator _GameOver(bool won){
			if(_gameOver) yield break;
			_gameOver=true;
			
			Debug.Log("game over - "+ (won ? "win" : "lost"));
			// The state stays unchanged for 1.5 seconds before it switches to GameOver.
			yield return new WaitForSeconds(1.5f);
			
			_gameState = GameState.GameOver;
			
			TDS.GameOver(won);
		}


		#region 复活
		/// <summary>
		/// Revives the player after a game over. Clearing _gameOver lets a later GameOver run
		/// again, and the tank chosen by its combat id is spawned at the respawn point with no
		/// delay.
		/// </summary>
		public static void Resurgence()
		{
            _instance._gameOver = false;
            ResumeGame();
			UnitPlayer unitPlayer = DefaultNamespace.UnitPlayerManager.GetPlayerByID(TankManage.GetTankCombatId());
			_instance._SpawnMainPlayer(unitPlayer, _instance._respawnPoint, Quaternion.identity, 0, false);


			TDS.PlayerResurgence();
		}
        #endregion


        #region WING MAN
        
        /// <summary>
        /// Returns true when no life should be lost: when the dying unit is itself a wingman, or
        /// when the first listed wingman can be removed and replaced by a full player at its
        /// position.
        /// </summary>
        private bool IsWingMan (UnitPlayer player)
		{
			WingMan tmpWingMan = player.gameObject.GetComponent<WingMan>();
			if(tmpWingMan != null) return true;
			
			if(DefaultNamespace.UnitPlayerManager.GetWingManCount()>0){
				tmpWingMan = DefaultNamespace.UnitPlayerManager.GetWingManByIndex(0);
				UnitPlayer wingPlayer = tmpWingMan.GetComponent<UnitPlayer>();
				DefaultNamespace.UnitPlayerManager.DestroyWingMan(tmpWingMan);
				SetWingManAsPlayer(tmpWingMan.GetID(), wingPlayer);
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Copies the wingman's full hit points, multiplier and move speed onto the player object
		/// found by id before it is instantiated, so the new player keeps those values. hitPoint is
		/// set again at spawn.
		/// </summary>
		private void SetWingManAsPlayer (string id, UnitPlayer wingMan){
			UnitPlayer playerUnit = DefaultNamespace.UnitPlayerManager.GetPlayerByID(id);
			
			playerUnit.hitPointFull = wingMan.hitPointFull;
			playerUnit.hitPoint = wingMan.hitPoint;
			playerUnit.multiply = wingMan.multiply;
			playerUnit.moveSpeed = wingMan.moveSpeed;
			
			_SpawnMainPlayer(playerUnit, wingMan.cachedTransform.position, wingMan.cachedTransform.rotation, 0, true);
		}
		
		#endregion
		
		
		
		public static int GetLevel(){
			// Defaults to level 1 when no manager exists; otherwise the game-mode component gives
			// the level.
			return _instance==null ? 1 : _instance._gameMode.GetLevel();
		}
		
		public static void AddLevel(){
			if(!_instance) return;
			_instance._gameMode.AddLevel();
		}

		public static bool StagePass(){
			// With no manager, a stage counts as passed.
			if(!_instance) return true;
			return _instance._gameMode.NextStage();
		}



		public static void ShowPortal(){
			
			if(!_instance) return;
			// The state becomes GameOver even when no portal prefab is set, which stops the timer
			// countdown.
			_instance._gameState = GameState.GameOver;
			
			if(!_instance.portal) return;

			// The portal appears 8 units along world z from the main player.
			Vector3 pos = GetMainPlayer().transform.position + new Vector3(0, 0, 8);
			GameObject portalObject = Instantiate(_instance.portal);
			portalObject.transform.position = pos;
		}
	}
}
