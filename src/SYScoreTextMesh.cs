/*
 * Floating score popup that lives in a pool: setScoreData works out a score from a state code, the
 * current combo and balance weights, shows it, and starts a coroutine that raises and fades it
 * before despawning. Balance values and the double-score shop flag are read once in Awake, so a
 * reused instance keeps the values it read then. When the combo is above 3, ScoreDisplay spawns a
 * second instance from comboTextmesh and drives it through ComboDisplay instead of setScoreData.
 * Every path ends in DestroyEffectObject(0), which notifies the one registered listener and
 * returns the object to the pool.
 */
using UnityEngine;
using System.Collections;

public class SYScoreTextMesh : DHPoolGameObject 
{ 
	public delegate void ScoreTextMeshEvent( SYScoreTextMesh _tm, int state );
	ScoreTextMeshEvent _scoreTextMeshDelegate = null;
	public event ScoreTextMeshEvent ScoreTextMeshDelegate
	{
		// Adding a handler discards whatever handler was registered before, so at most one
		// listener is ever attached; the null check after the reset always passes.
		add
		{
			_scoreTextMeshDelegate = null;
			if(_scoreTextMeshDelegate == null){
				_scoreTextMeshDelegate += value;
			}
		}
		remove{ _scoreTextMeshDelegate -= value; }
	}
	
	tk2dTextMesh textMesh = null;
	
	float moveSpeed = 0f;
	public float MoveSpeed{
		get{
			return moveSpeed;
		}
		set{
			moveSpeed = value;
		}
	}
	int enemyIndex = 0;
	int stageLevel = 0;
	
	protected Vector2 _screenCenterPosition;
	protected Vector2 _screenSize;
	
	protected bool _patternSetScreenOutState = false;
	#region OBJECT WILL BE POOLED
	
	/// <summary>
	/// The combo prefab pool is created with one preloaded instance so ScoreDisplay can spawn combo
	/// labels from it.
	/// </summary>
	protected override void Awake(){
		base.Awake();
		textMesh = GetComponent<tk2dTextMesh>();
		
		SyncUserData();
		
		if(comboTextmesh != null){
			MonoSingleton<PoolManager>.instance.CreatePrefabPool( comboTextmesh, 1 );
		}
	}
	/// <summary>
	/// Shop item slot 1 equal to 1 turns on doubling; if either manager is null the field defaults
	/// stay in use.
	/// </summary>
	void SyncUserData(){
		if(Managers.UserData != null){
			if(Managers.UserData.CurrentShopItem[1] == 1){
				isDoubleScore = true;
			}
		}
		
		if(Managers.Balance != null){
			weightTrapScore = Managers.Balance.GameManagerInfo.WeightTrapScore;
			weightEnemyScore = Managers.Balance.GameManagerInfo.WeightEnemyScore;
			weightBossScore = Managers.Balance.GameManagerInfo.WeightBossScore;
			
			trapScore 	= Managers.Balance.Score.TrapScore;
			enemyScore 	= Managers.Balance.Score.EnemyScore;
			bossScore 	= Managers.Balance.Score.BossScore;
		}
	}
	
	protected override void Start(){
		base.Start();
	}
	
	/// <summary>
	/// Moves left in world space at moveSpeed units per second; zero or negative speed leaves the
	/// popup where it is.
	/// </summary>
	void Update(){
		if(moveSpeed > 0){
			float value = moveSpeed * Time.deltaTime;
			_thisTransform.Translate( -Vector3.right * value, Space.World );
		}
	}
	
	/// <summary>
	/// Clears the screen-out latch each time the pooled object is re-enabled so
	/// CheckPatternSetState can fire again.
	/// </summary>
	protected virtual void OnEnable(){
		_patternSetScreenOutState = false;
	}
	/// <summary>
	/// Places the popup 0.2 above createPosition at z -3, then computes the score for the state
	/// code.
	/// </summary>
	public virtual void setScoreData( float speed, Vector3 createPosition, int state, int _patternLevel ){
		
		moveSpeed 	= speed;
		enemyIndex 	= state;
		stageLevel = _patternLevel;
		_thisTransform.position = new Vector3( createPosition.x, createPosition.y + 0.2f, -3f );
		float newScore = 0;
		float dTrapScore = 0f;
		float dEnemyScore = 0f;
		float dBossScore = 0f;
		
		
		// The manager is found once per instance and cached; the tutorial scene uses
		// GameTutorialManager and every other scene uses GameManager, and the code below reads
		// whichever field matches the scene.
		if(Application.loadedLevelName.Equals("GameTutorial")){
			if(gameTutorialManager == null){
				gameTutorialManager = GameObject.Find( "_GameManager" ).GetComponent<GameTutorialManager>();
			}
		}else{
			if(gameManager == null){
				gameManager = GameObject.Find( "_GameManager" ).GetComponent<GameManager>();
			}
		}
		// Fever mode counts as a combo of zero, so no combo bonus applies.
		int comboScore = 0;
		if(Application.loadedLevelName.Equals("GameTutorial")){
			if(gameTutorialManager.IsFerverMode){
				comboScore = 0;
			}else{
				comboScore = gameTutorialManager.Combo;
			}
		}else{
			if(gameManager.IsFerverMode){
				comboScore = 0;
			}else{
				comboScore = gameManager.Combo;
			}
		}
		
		// All three scene branches compute the same thing: each bonus factor is combo × weight /
		// 100, or zero in fever mode. With combo 10 and weight 50 the factor is 5, so the base
		// score is multiplied by 1 + 5 = 6.
		if(Application.loadedLevelName.Equals("HardGame")){
			if(gameManager.IsFerverMode){
				dTrapScore = 0f * weightTrapScore / 100f;
				dEnemyScore = 0f * weightEnemyScore / 100f;
				dBossScore = 0f * weightBossScore / 100f;
			}else{
				dTrapScore = comboScore * weightTrapScore / 100f;
				dEnemyScore = comboScore * weightEnemyScore / 100f;
				dBossScore = comboScore * weightBossScore / 100f;
			}
		}else if(Application.loadedLevelName.Equals("GameTutorial")){
			if(gameTutorialManager.IsFerverMode){
				dTrapScore = 0f * weightTrapScore / 100f;
				dEnemyScore = 0f * weightEnemyScore / 100f;
				dBossScore = 0f * weightBossScore / 100f;
			}else{
				dTrapScore = comboScore * weightTrapScore / 100f;
				dEnemyScore = comboScore * weightEnemyScore / 100f;
				dBossScore = comboScore * weightBossScore / 100f;
			}
		}else{
			if(gameManager.IsFerverMode){
				dTrapScore = 0f * weightTrapScore / 100f;
				dEnemyScore = 0f * weightEnemyScore / 100f;
				dBossScore = 0f * weightBossScore / 100f;
			}else{
				dTrapScore = comboScore * weightTrapScore / 100f;
				dEnemyScore = comboScore * weightEnemyScore / 100f;
				dBossScore = comboScore * weightBossScore / 100f;
			}
		}
	
		// Codes 101–107 index trapScore 0–6, 151–153 enemyScore 0–2 and 1001–1004 bossScore 0–3;
		// any other code leaves newScore at 0. With the field defaults, state 151 at combo 10
		// gives 100 × 6 = 600, or 1200 with double score.
		if(state == 101){
			newScore = trapScore[0] * (1f + dTrapScore);
		}else if(state == 102){
			newScore = trapScore[1] * (1f + dTrapScore);
		}else if(state == 103){
			newScore = trapScore[2] * (1f + dTrapScore);
		}else if(state == 104){
			newScore = trapScore[3] * (1f + dTrapScore);
		}else if(state == 105){
			newScore = trapScore[4] * (1f + dTrapScore);
		}else if(state == 106){
			newScore = trapScore[5] * (1f + dTrapScore);
		}else if(state == 107){
			newScore = trapScore[6] * (1f + dTrapScore);
		}
		else if(state == 151){
			newScore = enemyScore[0] * (1f + dEnemyScore);
		}else if(state == 152){
			newScore = enemyScore[1] * (1f + dEnemyScore);
		}else if(state == 153){
			newScore = enemyScore[2] * (1f + dEnemyScore);
		}
		else if(state == 1001){
			newScore = bossScore[0] * (1f + dBossScore);
		}else if(state == 1002){
			newScore = bossScore[1] * (1f + dBossScore);
		}else if(state == 1003){
			newScore = bossScore[2] * (1f + dBossScore);
		}else if(state == 1004){
			newScore = bossScore[3] * (1f + dBossScore);
		}
		
		if(isDoubleScore){
			newScore *= 2;
		}
		
		// A zero score shows nothing and despawns at once, still notifying the listener as a
		// finished popup would.
		if(newScore != 0){
			ScoreDisplay(newScore);
			StartCoroutine(TweenAnimation());
		}else{
			DestroyEffectObject(0);
		}
	}
	
	/// <summary>
	/// Called from ScoreDisplay on the spawned combo instance; it clears that instance's listener
	/// so its despawn notifies no one, then runs the scaling animation.
	/// </summary>
	public void ComboDisplay(int combo){
		if(textMesh == null){
			return;
		}
		
		textMesh.color = new Color( 1f, 1f, 1f );
		textMesh.text = string.Format("{0}{1}",combo.ToString(),"C");
		_thisTransform.localScale = new Vector3(0.5f, 0.5f, 1f);
		textMesh.Commit();
		
		_scoreTextMeshDelegate = null;
		StartCoroutine(ComboTweenAnimation());
	}
	
	/// <summary>
	/// Scores the display.
	/// </summary>
	public void ScoreDisplay( float _newScore ){
		if(textMesh != null)
		{
			
			// The combo is recomputed the same way as in setScoreData and relies on the manager
			// field cached there.
			int comboScore = 0;
			if(Application.loadedLevelName.Equals("GameTutorial")){
				if(gameTutorialManager.IsFerverMode){
					comboScore = 0;
				}else{
					comboScore = gameTutorialManager.Combo;
				}
			}else{
				if(gameManager.IsFerverMode){
					comboScore = 0;
				}else{
					comboScore = gameManager.Combo;
				}
			}
			
			// Above a combo of 3, a combo label is placed 0.18 above this popup and the score
			// shrinks to 0.3 scale; otherwise the score shows at 0.5. The "#,#" format adds group
			// separators, so 1200 shows as "+1,200".
			if(comboScore > 3){
				SYScoreTextMesh cTextMesh = PoolManager.Spawn(comboTextmesh).GetComponent<SYScoreTextMesh>();
				cTextMesh._thisTransform.position = new Vector3( _thisTransform.position.x, _thisTransform.position.y + 0.18f, _thisTransform.position.z );
				cTextMesh.ComboDisplay(comboScore);
				
				textMesh.color = new Color( 1f, 1f, 1f );
				textMesh.text = string.Format("{0}{1}","+",_newScore.ToString("#,#"));
				textMesh.transform.position = _thisTransform.position;
				textMesh.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
				textMesh.Commit();
			}else{
				textMesh.color = new Color( 1f, 1f, 1f );
				textMesh.text = string.Format("{0}{1}","+",_newScore.ToString("#,#"));
				textMesh.transform.position = _thisTransform.position;
				textMesh.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
				textMesh.Commit();
			}
		}
	}
	
	private GameManager gameManager = null;
	private GameTutorialManager gameTutorialManager = null;
	
	[HideInInspector]
	private float[] trapScore 	= { 25 };
	[HideInInspector]
	private float[] enemyScore 	= { 100, 200, 500 };
	[HideInInspector]
	private float[] bossScore 	= { 2000, 2500, 3000 };
	
	private float weightTrapScore 	= 50f;
	private float weightEnemyScore 	= 50f;
	private float weightBossScore 	= 50f;
	
	public float duration = 1.0f; // This will be your time in seconds.
	
	public GameObject comboTextmesh = null;
	private bool isDoubleScore = false;
	/// <summary>
	/// Waits one frame, then over duration seconds lerps position to 0.2 higher; the alpha lerp
	/// from 1 to 0.2 takes changeTime as its fraction.
	/// </summary>
	IEnumerator TweenAnimation() {
		Vector3 startPosition = _thisTransform.position;
		Vector3 endPosition = new Vector3( _thisTransform.position.x, _thisTransform.position.y + 0.2f, _thisTransform.position.z );
		Color startColor = new Color(1f, 1f, 1f, 1f);
		Color endColor = new Color(1f, 1f, 1f, 0.2f);
		
		yield return null;
		
		float sumTime = 0f;
		float changeTime = 0f;
		
		// The loop stops once elapsed time reaches duration, and the popup then despawns.
		while(sumTime < duration) {
			sumTime += Time.deltaTime;
			changeTime = sumTime / duration;
			_thisTransform.localPosition = Vector3.Lerp( startPosition, endPosition, changeTime );
			textMesh.color = Color.Lerp(startColor, endColor, changeTime);
			textMesh.Commit();			
			yield return null;
		}
		
		DestroyEffectObject(0);
	}
	
	IEnumerator ComboTweenAnimation() {
		Vector3 startPosition = _thisTransform.position;
		Vector3 endPosition = new Vector3( _thisTransform.position.x, _thisTransform.position.y + 0.2f, _thisTransform.position.z );
		Color startColor = new Color(1f, 1f, 1f, 1f);
		Color endColor = new Color(1f, 1f, 1f, 0.2f);
		
		Vector3 startScale = new Vector3(0.5f, 0.5f, 1f);
		Vector3 endScale = new Vector3(1f, 1f, 1f);
		
		yield return null;
		
		float sumTime = 0f;
		float changeTime = 0f;
		float changeComboTime = 0f;
		
		while(sumTime < duration) {
			sumTime += Time.deltaTime;
			changeTime = sumTime / duration;
			// changeComboTime runs three times faster than changeTime, so scale grows from 0.5 to
			// 1 over the first third of duration and then lerps back toward 0.5. With duration 1
			// at 0.5 seconds: (1.5 − 1) / 2 = 0.25, giving scale about 0.88.
			changeComboTime = sumTime / duration * 3f;
			_thisTransform.localPosition = Vector3.Lerp( startPosition, endPosition, changeTime );
			textMesh.color = Color.Lerp(startColor, endColor, changeTime);
			textMesh.Commit();
			if(sumTime < duration / 3f){
				_thisTransform.localScale = Vector3.Lerp( startScale, endScale, changeComboTime );
			}else{
				_thisTransform.localScale = Vector3.Lerp( endScale, startScale, (changeComboTime - 1f)/ 2f );
			}
			yield return null;
		}
		
		DestroyEffectObject(0);
	}
	
	
	
	/// <summary>
	/// Despawns once x reaches −_screenSize.x; the latch stops a second despawn until OnEnable
	/// resets it.
	/// </summary>
	protected virtual void CheckPatternSetState()
	{
		if(_thisTransform.position.x <= -_screenSize.x){
			if(!_patternSetScreenOutState){
				_patternSetScreenOutState = true;
				DestroyEffectObject(0);
			}
		}
	}
	
	/// <summary>
	/// Only destroyType 0 does anything: movement stops, the listener receives state 0, the object
	/// is unparented and handed back to the pool.
	/// </summary>
	public virtual void DestroyEffectObject( int destroyType )
	{
		if(destroyType == 0){
			moveSpeed = 0f;
			if(_scoreTextMeshDelegate != null) _scoreTextMeshDelegate( this, 0 );
			_thisTransform.parent = null;
			PoolManager.Despawn( _thisGameObject );
		}
	}
	
	#endregion
}
