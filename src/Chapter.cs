/*
 * Game states drive each chapter from start to end: a wait state calls StartGame, start states set
 * up the plane, color station, info panel and touch time-scale control, and end states stop the
 * plane and show a result panel. The start states do their work each frame in Execute: they handle
 * enemies that leave the screen, pick the plane's target, dispose off-screen bullets and call
 * EndGame on the chapter once their win rule holds. All of these states share the chapter
 * component's lists (enemies, targets, bullets, retinueBullets) and its plane, rather than keeping
 * copies of their own. The end states schedule their panel one second after Enter and remove that
 * callback in Exit. They credit coins when the panel reports a pass. Exit in the start states
 * clears the chapter reference first, so no work that needs the chapter can follow it.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using PririTo;
using UnityEngine.UI;


/// <summary>
/// Boss mode: the plane waits for a tap, a warning tip plays, and only then is the boss spawned, so
/// Execute does nothing until StartShowBoss has run.
/// </summary>
public class BossChapterStartGameState : BaseState {
	private BossChapterCom chapter;
	private List<int> enemiesInChapter = new List<int>();
	/// <summary>
	/// Set once the boss is gone or dead, after EndGame has been called; it keeps the refresh steps
	/// from running on that frame.
	/// </summary>
	private bool finished;
	/// <summary>
	/// Stays false until StartShowBoss spawns the boss. Without it, CheckWin would see a null boss
	/// and end the chapter as a win at once.
	/// </summary>
	private bool started;
	private ChapterTouchTimeScaleControl timeScaleControl;

	public BossChapterStartGameState(BossChapterCom c){
		chapter = c;
	}

	/// <summary>
	/// InitData must fill enemiesInChapter before the tap chain reaches StartShowBoss, and
	/// InitPanel registers the tap that starts that chain.
	/// </summary>
	public override void Enter () {
		CreatePlayer();
		CreateColorStation();
		InitData();
		InitPanel();
		InitTimeScaleControl();
	}

	private void InitTimeScaleControl()
	{
		timeScaleControl=new ChapterTouchTimeScaleControl();
		timeScaleControl.SetEnable(true);
		// A static flag, so it is shared by every ChapterTouchTimeScaleControl and not just this
		// instance.
		ChapterTouchTimeScaleControl.canChangeTimeScale=true;
	}

	public override void Execute(){
		if (TimeScaleStatic.IsGamePause() || started==false) {
			return;
		}
		// Runs before the refreshes, so on the frame the boss dies no further targeting or cleanup
		// is done.
		CheckWin ();
		if (finished == false) {
			RefreshEnemies();
			RefreshPlaneTarget();
			RefreshBullets();
		}
	}

	private void CheckWin()
	{
		// A missing boss counts as a win as well as a dead one.
		if (chapter.boss == null || (chapter.boss != null && chapter.boss.IsDead())) {
			finished = true;
			chapter.EndGame (true);
		}
	}

	void CreatePlayer(){
		int planeId = SaveStatic.GetCurrentPlaneId ();
		chapter.AddPlane (planeId, new Vector3 (0, -40, 0));//初始化战机
	}
	void CreateColorStation(){
		List<eColor> allColors = chapter.GetChapterColors ();
		// The station sits at y -200 here, while the normal chapter places it at the origin.
		chapter.CreateColorStation (allColors, new Vector3 (0, -200, 0));
	}
	void InitData(){
		// AddRange appends to a list that is never cleared, so calling InitData again would add
		// duplicate ids and weight the random pick toward them.
		enemiesInChapter.AddRange(chapter.model.GetChapterEnemiesIds());
	}
	private void InitPanel()
	{
		chapter.pnl=Mgr.uiMgr.Add<GameInfoPanel>();
		chapter.pnl.RegistClickToContinue(OnPress);
	}

	/// <summary>
	/// Tap handler: the plane starts attacking, the continue button is hidden, and the warning tip
	/// calls StartShowBoss when it is done.
	/// </summary>
	private void OnPress()
	{
		chapter.planeCom.FlyAndAtk();
		chapter.pnl.ShowContinueButton(false);
		chapter.pnl.ShowWarnningTip(eChapterType.Boss,StartShowBoss);
	}

	private void StartShowBoss()
	{
		// Random.Range with int bounds excludes the max, so the index runs from 0 to Count-1. An
		// empty id list would make the indexer throw. The explicit cast throws if the created
		// enemy is not a BaseBossCom.
		chapter.boss=(BaseBossCom)chapter.AddEnemy(enemiesInChapter[Random.Range(0,enemiesInChapter.Count)],GetBossBirthPos(),true,false,eColor.All);
		chapter.canHitBoss=true;
		// Clearing the targets lets RefreshPlaneTarget rebuild the list from the boss's hit points
		// alone.
		chapter.targets.Clear();
		started=true;
	}

	private Vector3 GetBossBirthPos()
	{
		// For example, with a screen height of 1920 the boss appears at local y 960.
		return new Vector3(0,Screen.height/2f,0);
	}

	/// <summary>
	/// An enemy that has just left the screen fires OnEnemyDead with false, but only while its own
	/// flag still reads false. An enemy back on screen has that flag cleared here.
	/// </summary>
	protected virtual void RefreshEnemies(){
		for (int i = 0; i < chapter.enemies.Count; i++) {
			if (GamePanel.IsOutOfScreen(chapter.enemies [i].transform.localPosition)) {
				if (chapter.enemies [i].IsOutOfScreen () == false) {
					EvtDispatcher.Trigger(Events.OnEnemyDead, chapter.enemies[i], false);
				} else {
					
				}
			} else {
				chapter.enemies [i].SetIsOutOfScreen (false);
			}
		}
	}
	/// <summary>
	/// Adds the boss hit points that match the plane's color to targets, skipping ones already in
	/// the list. It then chooses the nearest one the plane can shoot, measured to the edge of the
	/// hit point: the center distance minus its radius, clamped at 0. For example, a distance of 50
	/// with a radius of 20 gives 30, which is chosen if the attack range is 40 and no closer point
	/// was found. If nothing is in range, the target is set to null.
	/// </summary>
	protected virtual void RefreshPlaneTarget(){
		if (chapter.boss != null) {
			float min = float.MaxValue;
			IHitable target = null;
			eColor color = chapter.planeCom.GetColor ();
			// Hit points of other colors added on earlier frames stay in targets; IsColorCanShoot
			// is what filters them out below.
			for (int j = 0; j < chapter.boss.GetHitPoints(color).Count; j++) {
				if (chapter.targets.Contains (chapter.boss.GetHitPoints(color) [j]) == false) {
					chapter.targets.Add (chapter.boss.GetHitPoints(color) [j]);
				}
			}
			for (int i = 0; i < chapter.targets.Count; i++) {
				IHitable hit = chapter.targets [i];
				if (hit.CanHit () && GameStatic.IsColorCanShoot (color, hit.GetColor ())) {
					float range = Mathf.Clamp (Vector3.Distance (hit.GetLocalPos (), chapter.planeCom.transform.localPosition)-hit.GetRadius(), 0, float.MaxValue);
					if (range < chapter.planeCom.GetAtkRange () && range < min) {
						min = range;
						target = hit;
					}
				}
			}
			chapter.planeCom.SetTarget (target);
			chapter.planeCom.SetTargetList (chapter.targets);
		}
	}
	/// <summary>
	/// Bullets that are off screen are disposed, and the rest have their flag reset. Retinue
	/// bullets are only disposed and have no flag to reset.
	/// </summary>
	protected virtual void RefreshBullets(){
		for (int i = 0; i < chapter.bullets.Count; i++) {
			if (GamePanel.IsOutOfScreen (chapter.bullets [i].transform.localPosition)) {
				chapter.DisposeBullet (chapter.bullets [i]);
			} else {
				chapter.bullets [i].isOutOfScreen = false;
			}
		}
		for(int i=0;i<chapter.retinueBullets.Count;i++){
			if (GamePanel.IsOutOfScreen (chapter.retinueBullets [i].transform.localPosition)) {
				chapter.DisposeRetinueBullet (chapter.retinueBullets [i]);
			}
		}
	}
	/// <summary>
	/// The chapter reference is cleared first; none of the calls after it use the chapter.
	/// </summary>
	public override void Exit () {
		chapter = null;
		timeScaleControl.Dispose();
		Mgr.uiMgr.Close<GameInfoPanel>(false);
	}
}

/// <summary>
/// Ends a normal chapter. Enter stops the plane and its skill and schedules the result panel for
/// one second later. A win advances the saved chapter id, and a loss disposes the plane. Execute
/// keeps steering enemies that go off screen.
/// </summary>
public class ChapterEndGameState : BaseState {
	private ChapterCom chapter;
	private ChapterEndPanel endPanel;
	private bool isWin;
	private GameObject infoArea;
	private ChapterInfoCom chapterInfoCom;
	public ChapterEndGameState(ChapterCom c,bool w,GameObject g){
		chapter = c;
		isWin=w;
		infoArea=g;
	}

	public override void Enter () {
		chapter.planeCom.Idle ();
		chapter.planeCom.skill.StopSkill ();
		chapter.ShowEndAnim ();
		// Exit removes this callback, so leaving the state within the second stops the panel from
		// appearing.
		SupportBehavior.inst.AddCbAfter (1.0f, ShowEndPanel);

		if (isWin) {
			int id = SaveStatic.GetCurrentChapterId();
			// The id is read before it is raised, so analytics gets the chapter just cleared. For
			// example, finishing chapter 5 saves 6 and reports 5.
			SaveStatic.SetCurrentChapterId(id + 1);
			//achieve a new level analytics
			Mgr.analyMgr.AchievedLevel(id);
		} else {
			PlayPlaneDeadAnim ();
		}
	}

	/// <summary>
	/// Moves the info area under the panel's Up root and turns off its scaling component. The coin
	/// area is hidden. On a win, the progress text shows 100 and the reward area stays collapsed
	/// until the pass animation calls ShowRewardArea.
	/// </summary>
	private void ShowInfoArea()
	{
		infoArea.gameObject.SetActive(true);
		infoArea.transform.SetParent(endPanel.m_panel.Up);
		infoArea.GetComponent<UGUIScaleWithCom>().enabled=false;
		infoArea.Reset();
		chapterInfoCom=infoArea.GetComponentInChildren<ChapterInfoCom>();
		chapterInfoCom.CoinArea.gameObject.SetActive(false);

		if(isWin){
			chapterInfoCom.progress.text = (100).ToString();
			HideRewardArea();
			ChangeInfoText();
		}
	}

	private void ChangeInfoText()
	{
		// The callback is set before the animation starts, so it is in place when ShowPassAnim
		// invokes it.
		chapterInfoCom.ShowRewardArea=ShowRewardArea;
		chapterInfoCom.ShowPassAnim();
	}

	private void ShowRewardArea()
	{
		// Tweens the y scale from the 0 set by HideRewardArea back to 1 over half a second.
		endPanel.m_panel.MiddleRoot.DOScaleY(1,0.5f);
	}

	private void HideRewardArea()
	{
		// A y scale of 0 collapses the area while x and z stay at 1.
		endPanel.m_panel.MiddleRoot.localScale=new Vector3(1,0,1);
	}

	private void PlayPlaneDeadAnim()
	{
		chapter.DisposePlane ();
	}

	/// <summary>
	/// ShowInfoArea must come after endPanel is assigned, because it parents the info area to
	/// endPanel.m_panel.
	/// </summary>
	void ShowEndPanel(){
		endPanel = Mgr.uiMgr.Add<ChapterEndPanel> ();
		endPanel.InitDatas (OnPass);
		endPanel.isWin = isWin;
		endPanel.ChangeTitle ();
		endPanel.ShowEndPanel (chapter.GetChapterCoin());
		ShowInfoArea();
	}

	/// <summary>
	/// Clears the chapter's sprites, chest and enemies before raising OnChapterEnd. The panel's
	/// total is then added to the saved coins: 100 saved plus 40 earned saves 140.
	/// </summary>
	void OnPass(long totalCoin){
		chapter.ResetColorStation ();
		chapter.DisposeSprites();
		chapter.DisposeChest();
		chapter.DisposeEnemies();    
		EvtDispatcher.Trigger(Events.OnChapterEnd);
		Mgr.uiMgr.Close<ChapterEndPanel> (false);
		long currentCoin = SaveStatic.GetCoin ();
		SaveStatic.SetCoin (totalCoin + currentCoin);
	}


	/// <summary>
	/// During the end screen, an enemy that has just left the screen is sent flying toward the
	/// chapter transform instead of being killed. Null entries are skipped.
	/// </summary>
	protected virtual void RefreshEnemies(){
		for (int i = 0; i < chapter.enemies.Count; i++) {
			if (chapter.enemies [i] != null && GamePanel.IsOutOfScreen (chapter.enemies [i].transform.localPosition)) {
				if (chapter.enemies [i].IsOutOfScreen () == false) {
					EnemyCom enemy = chapter.enemies [i];
					enemy.FlyToDir(chapter.transform);
				}
			} else if (chapter.enemies [i] != null) {
				chapter.enemies [i].SetIsOutOfScreen (false);
			}
		}
	}

	public override void Execute(){
		RefreshEnemies ();
	}
	public override void Exit () {
		if (SupportBehavior.inst != null) {
			SupportBehavior.inst.RemoveCb (ShowEndPanel);
		}
		Mgr.uiMgr.Close<ChapterEndPanel>(false);
	}
}


/// <summary>
/// All three methods are empty; the state only holds the chapter reference.
/// </summary>
public class ChapterPauseGameState : BaseState {
	private ChapterCom chapter;
	public ChapterPauseGameState(ChapterCom c){
		chapter = c;
	}

	public override void Enter () {

	}
	public override void Execute(){
	}
	public override void Exit () {
		
	}
}

/// <summary>
/// A snapshot of an enemy that left the screen alive. It is used to respawn the enemy with the same
/// id, HP, color, chest and counted flags. enemyObj stays null when built by
/// ChapterStartGameState.RefreshEnemies.
/// </summary>
public class EnemyAttr
{
	public bool hasChest;
	public bool beCounted;
	public int id;
	public float hp;
	public eColor color;
	public float maxHp;
	public GameObject enemyObj;
	public EnemyAttr(int i, float h, eColor c, float mh,bool hc,bool bc, GameObject g=null){
		id=i;
		hp=h;
		color=c;
		maxHp=mh;
		hasChest=hc;
		enemyObj=g;
		beCounted=bc;
	}
}

/// <summary>
/// Normal chapter. After the tap, enemies spawn on a cooldown and are paid for from the chapter's
/// HP budget, lastEnemyHP. Enemies that escaped are respawned first, and the color of new enemies
/// changes on a timer. The chapter is won when progress reaches 1 and both the respawn queue and
/// the enemy list are empty.
/// </summary>
public class ChapterStartGameState : BaseState {
	private ChapterCom chapter;
	public const float MULTI_ATK_RANGE = 3f;//子弹多重弹的攻击范围

	private bool startCreateEnemy;
	/// <summary>
	/// Starts at 0, so the first spawn comes once game time reaches createEnemyCD.
	/// </summary>
	private float lastCreateEnemyTime;
	private float createEnemyCD;
	private float enemyChestGapSec;
	private float lastCreatChestTime;
	private int createdEnemy;
 
	/// <summary>
	/// A value of 0 means no color has been picked yet, so the first Execute picks one.
	/// </summary>
	private float lastChangeColorTime;                   //上一次关卡颜色切换时间
	private eColor currentEnemyColor;
	/// <summary>
	/// Enemies waiting to be respawned. CreateEnemy empties this queue before it spends any budget
	/// on new enemies.
	/// </summary>
	private List<EnemyAttr> readyToCreateEnemies=new List<EnemyAttr>();

	private List<int> enemiesInChapter = new List<int>();


	private ChapterTouchTimeScaleControl timeScaleControl;

	public ChapterStartGameState(ChapterCom c){
		chapter = c;
	}

	public override void Enter () {
		CreatePlayer();
		CreateColorStation();
		InitData();
		InitPanel();
		InitTimeScaleControl();
	}

	private void InitTimeScaleControl()
	{
		timeScaleControl=new ChapterTouchTimeScaleControl();
		timeScaleControl.SetEnable(true);
		ChapterTouchTimeScaleControl.canChangeTimeScale=true;
	}

	private void InitPanel()
	{
		chapter.pnl=Mgr.uiMgr.Add<GameInfoPanel>();
		chapter.pnl.RegistClickToContinue(OnPress);
	}

	private void OnPress()
	{
		chapter.planeCom.FlyAndAtk();
		chapter.pnl.ShowContinueButton(false);
		StartToCreateEnemy();
	
	}
	void CreatePlayer(){
		int planeId = SaveStatic.GetCurrentPlaneId ();
		chapter.AddPlane (planeId, new Vector3 (0, -40, 0));//初始化战机
	}
	void CreateColorStation(){
		List<eColor> allColors = chapter.GetChapterColors ();
		chapter.CreateColorStation (allColors, Vector3.zero);
	}

	void StartToCreateEnemy(){
		startCreateEnemy = true;
	}

	void InitData(){
		// Resets the static enemy speed multiplier to 1 at each chapter start.
		AppStatic.enemySpeedPlus = 1.0f;
		// The chest timer starts at Enter, so the first chest can appear once enemyChestGapSec of
		// game time has passed.
		lastCreatChestTime = TimeScaleStatic.inst.GetGameTime ();
		enemyChestGapSec = chapter.model.GetChestAppearSec();
		createEnemyCD = chapter.model.GetEnemyCD ();
		enemiesInChapter.AddRange (chapter.model.GetChapterEnemiesIds ());
	}

	/// <summary>
	/// RefreshEnemies queues escaped enemies before CreateEnemy uses the queue. CheckIfChangeColor
	/// runs first, so new enemies get the current color. CheckIfWin runs last and sees this frame's
	/// spawns.
	/// </summary>
	public override void Execute(){
		if (TimeScaleStatic.IsGamePause ()) {
			return;
		}

		RefreshEnemies ();
		RefreshPlaneTarget ();
		RefreshSecondTarget ();
		RefreshBullets ();
		CheckIfChangeColor ();
		CreateEnemy ();
		CheckIfWin ();
	}

	private void CheckIfWin()
	{
		if ((chapter.GetChapterPercent () >= 1) && readyToCreateEnemies.Count==0 && chapter.enemies.Count==0) {
			chapter.EndGame (true);
		}
	}

	protected virtual void CreateEnemy(){
		if (startCreateEnemy) {
			// This point is reached only when the budget is left or enemies are queued. Past the
			// queue branch, lastEnemyHP is always above 0.
			if (chapter.lastEnemyHP <= 0 && readyToCreateEnemies.Count==0) {
				return;
			}
			int enemyNum = chapter.GetCanCreateEnemyInScreenNum ();
			if (enemyNum <= 0) {
				return;
			}
			// The timestamp is updated before the queue branch, so a respawn uses up a cooldown
			// just as a new spawn does.
			if (TimeScaleStatic.inst.GetGameTime () - lastCreateEnemyTime < createEnemyCD) {
				return;
			} else {
				lastCreateEnemyTime = TimeScaleStatic.inst.GetGameTime ();
			}
			// Only the first queued enemy is respawned per cooldown, because the method returns
			// inside the first pass. A respawn does not reduce lastEnemyHP.
			if(readyToCreateEnemies.Count>0){
				for (int i=0;i<readyToCreateEnemies.Count;i++) {
					EnemyAttr e = readyToCreateEnemies [i];

					chapter.AddEnemy(e.id,GamePanel.GetEnemyRandomBirthPos(),e.beCounted,e.hasChest,e.color,e.hp,e.maxHp);
					readyToCreateEnemies.Remove(e);
					return;
				}
			}

			createdEnemy++;
			bool isChest=false;
			// The comparison is strict, so a chest appears only once more than enemyChestGapSec
			// has passed since the last one. Taking a chest resets the counter.
			if(TimeScaleStatic.inst.GetGameTime()-lastCreatChestTime>enemyChestGapSec){
				lastCreatChestTime=TimeScaleStatic.inst.GetGameTime();
				isChest = true;
			}
			if(isChest){
				createdEnemy=0;
			}
			int createIndex = Random.Range(0,enemiesInChapter.Count);
			int createId=enemiesInChapter[createIndex];		
			EnemyModel enemy=DicStatic.GetEnemyById(createId);
			float hpLeftAfterOne=chapter.lastEnemyHP - chapter.model.GetOneEnemyHP(enemy.GetEnemyType());
			// If the remaining HP budget cannot cover one more enemy of this type, the last enemy
			// gets exactly what is left; -1 means it spawns with its default HP. For example, with
			// 30 left and 50 per enemy, that leaves -20, so an enemy with 30 HP spawns and the budget
			// drops to 0. With 200 left, that leaves 150, so a default enemy spawns and its own HP is
			// subtracted.
			float curEnemyHP=(hpLeftAfterOne<0?chapter.lastEnemyHP:-1);
			// -1 cannot collide with a real budget here, because lastEnemyHP is above 0 on this
			// path.
			if (curEnemyHP!=-1) {
				EnemyCom lastEnemy = chapter.AddEnemy (createId, GamePanel.GetEnemyRandomBirthPos(),true,isChest,currentEnemyColor,curEnemyHP,curEnemyHP);
				// Subtracts whatever HP the new enemy reports, which normally brings the budget to
				// zero or below and stops further spawning.
				chapter.lastEnemyHP -= lastEnemy.GetHP ();
			} else {
				EnemyCom newEnemy = chapter.AddEnemy (createId, GamePanel.GetEnemyRandomBirthPos (), true, isChest, currentEnemyColor);
				chapter.lastEnemyHP -= newEnemy.GetHP ();
			}

		}
	}

	/// <summary>
	/// Changes the enemy color on the first call and then every GetChangeColorGapSec seconds of
	/// game time. With several colors, the new one always differs from the current one. With one
	/// color, that color is kept. An empty color list would throw at index 0.
	/// </summary>
	private void CheckIfChangeColor(){
		if (lastChangeColorTime == 0 || TimeScaleStatic.inst.GetGameTime () - lastChangeColorTime >= chapter.model.GetChangeColorGapSec ()) {
			List<eColor> allColors = chapter.GetChapterColors ();
			if (allColors.Count > 1) {
				currentEnemyColor = allColors.GetRandExcept (currentEnemyColor);
			} else {
				currentEnemyColor = allColors [0];
			}
			lastChangeColorTime = TimeScaleStatic.inst.GetGameTime ();
		}
	}

	/// <summary>
	/// For an enemy that has just left the screen, a snapshot is queued before OnEnemyDead fires
	/// with false, so the enemy comes back later.
	/// </summary>
	protected virtual void RefreshEnemies(){
		for (int i = 0; i < chapter.enemies.Count; i++) {
			if (chapter.enemies [i] != null && GamePanel.IsOutOfScreen (chapter.enemies [i].transform.localPosition)) {
				if (chapter.enemies [i].IsOutOfScreen () == false) {
					EnemyCom e=chapter.enemies [i];
					readyToCreateEnemies.Add(new EnemyAttr(e.GetID(), e.GetHP(), e.GetColor(), e.GetMaxHP(),e.HasChest(),e.IsBeCounted()));

					EvtDispatcher.Trigger(Events.OnEnemyDead, chapter.enemies[i], false);
 
				} else {
					
				}
			} else if (chapter.enemies [i] != null) {
				chapter.enemies [i].SetIsOutOfScreen (false);
			}
		}
	}

	/// <summary>
	/// Picks the nearest target that the plane's color can shoot within its attack range. Unlike
	/// the boss version, it uses the center distance with no radius taken off.
	/// </summary>
	protected virtual void RefreshPlaneTarget(){
		float min = float.MaxValue;
		IHitable target = null;
		eColor color = chapter.planeCom.GetColor ();
		for (int i = 0; i < chapter.targets.Count; i++) {
			if (chapter.targets [i].CanHit () && GameStatic.IsColorCanShoot (color, chapter.targets [i].GetColor ())) {
				float range = Vector3.Distance (chapter.targets [i].GetLocalPos (), chapter.planeCom.transform.localPosition);
				if (range < chapter.planeCom.GetAtkRange () && range < min) {
					min = range;
					target = chapter.targets [i];
				}
			}
		}
		chapter.planeCom.SetTarget (target);
		chapter.planeCom.SetTargetList (chapter.targets);
	}

	/// <summary>
	/// The second weapon chooses by its own color, but uses the plane's position and range. It
	/// skips whatever the main weapon is targeting, so the two weapons spread across different
	/// enemies.
	/// </summary>
	protected virtual void RefreshSecondTarget(){

		if (UnityUtils.NotNull(chapter.planeCom.secondWeapon)) {
			float min = float.MaxValue;
			IHitable target = null;
			eColor color = chapter.planeCom.secondWeapon.GetColor ();
            
			for (int i = 0; i < chapter.targets.Count; i++) {
				if (chapter.targets [i] != chapter.planeCom.mainWeapon.GetTarget () && chapter.targets [i].CanHit () && GameStatic.IsColorCanShoot (color, chapter.targets [i].GetColor ())) {
					float range = Vector3.Distance (chapter.targets [i].GetLocalPos (), chapter.planeCom.transform.localPosition);
					if (range < chapter.planeCom.GetAtkRange () && range < min) {
						min = range;
						target = chapter.targets [i];
					}
				}
			}
			chapter.planeCom.SetSecondTarget (target);
		}
	}

	protected virtual void RefreshBullets(){
		for (int i = 0; i < chapter.bullets.Count; i++) {
			if (GamePanel.IsOutOfScreen (chapter.bullets [i].transform.localPosition)) {
				chapter.DisposeBullet (chapter.bullets [i]);
			} else {
				chapter.bullets [i].isOutOfScreen = false;
			}
		}
		for(int i=0;i<chapter.retinueBullets.Count;i++){
			if (GamePanel.IsOutOfScreen (chapter.retinueBullets [i].transform.localPosition)) {
				chapter.DisposeRetinueBullet (chapter.retinueBullets [i]);
			}
		}
	}
	public override void Exit () {
		chapter = null;
		timeScaleControl.Dispose();
		Mgr.uiMgr.Close<GameInfoPanel>(false);
	}
}

/// <summary>
/// Enter only calls StartGame on the chapter; the other methods are empty.
/// </summary>
public class ChapterWaitGameState : BaseState {
	ChapterCom chap;

	public ChapterWaitGameState(ChapterCom c){
		chap = c;
	}

	public override void Enter () {
		chap.StartGame ();
	}
	public override void Execute(){
	
	}
	public override void Exit () {

	}
}

/// <summary>
/// Ends the tutorial. Enter clears the field and advances the chapter id at once. One second later
/// it shows a win panel with 30 coins and a guide button placed over the watch-video button.
/// </summary>
public class Tutorial1ChapterEndState : BaseState {
	Tutorial1ChapterCom chapterCom;
	/// <summary>
	/// OnPass adds 60 coins, twice this amount, which matches the "X2" text set on the guide
	/// button.
	/// </summary>
	const long coin = 30;

	public Tutorial1ChapterEndState(Tutorial1ChapterCom c){
		chapterCom = c;
	}

	public override void Enter () {
		chapterCom.ResetColorStation ();
		chapterCom.planeCom.Idle ();
		chapterCom.planeCom.skill.StopSkill ();
		chapterCom.ShowEndAnim ();
		chapterCom.DisposeSprites();
		chapterCom.DisposeChest();
		chapterCom.DisposeEnemies();
		SaveStatic.SetCurrentChapterId (SaveStatic.GetCurrentChapterId () + 1);
		SupportBehavior.inst.AddCbAfter (1.0f, ShowGuidePanel);
	}

	private void ShowGuidePanel(){
		ChapterEndPanel endPanel = Mgr.uiMgr.Add<ChapterEndPanel> ();
		endPanel.isTutorial = true;
		endPanel.isWin = true;
		endPanel.ChangeTitle ();
		endPanel.ShowEndPanel (coin);
		GuidePanel guidePanel=Mgr.uiMgr.Add<GuidePanel>();
		GameObject guideBtn=guidePanel.MakeButton(endPanel.m_panel.WatchVideoBtn.gameObject,Mgr.localizationMgr.GetStr("GuideTxt1"),OnPass);
		// Turns off the rolling-number component so the text stays fixed, and writes "X2" into the
		// object named "TextNum".
		guideBtn.IterateGameObject(g=>
		{
			if(g.GetComponent<RollNumCom>()!=null)
			{
				g.GetComponent<RollNumCom>().enabled=false;
			}
			if(g.name.Equals("TextNum") && g.GetComponent<Text>()!=null)
			{
				g.GetComponent<Text>().text="X2";
			}
		});
	}
	void OnPass()
	{
		Mgr.uiMgr.Close<ChapterEndPanel>(false);
		Mgr.uiMgr.Close<GuidePanel>(false);
		EvtDispatcher.Trigger(Events.OnChapterEnd);
		long currentCoin = SaveStatic.GetCoin ();
		SaveStatic.SetCoin (60 + currentCoin);
		// Sets the watched count to 1 rather than adding to it.
		SaveStatic.SetRewardVideoWatchedNum(1);
	}
	public override void Execute(){
	}
	public override void Exit () {

	}
}

/// <summary>
/// A three-step tutorial driven by currentTutorial. In step 1 the player must switch the plane to
/// red. In step 2 one blue enemy must be cleared. In step 3 ten enemies must be cleared, which
/// wins. -1 marks the one-second pause between steps.
/// </summary>
public class Tutorial1ChapterStartState : BaseState {
	Tutorial1ChapterCom chapter;
	/// <summary>
	/// Starts at 0, before the first tip is closed. Execute then runs the refreshes but checks no
	/// step.
	/// </summary>
	private int currentTutorial;
	public ColorTutorialPanel tutorialPnl;
	private List<int> enemiesInChapter=new List<int>();

	public Tutorial1ChapterStartState(Tutorial1ChapterCom c){
		chapter = c;
	}

	public override void Enter () {
		InitData();
		InitEvent();
		CreatePlayer();
		CreateColorStation();
		InitPanel();
		Mgr.analyMgr.TutorialStart ();
		// Must come after InitPanel, because StartTutorial1 uses tutorialPnl.
		StartTutorial1 ();
	}

	private void InitData()
	{
		enemiesInChapter.AddRange (chapter.model.GetChapterEnemiesIds ());
	}

	private void InitEvent()
	{
		EvtDispatcher.AddListener(Events.OnTouchStart, OnTouchStart);
	}

	private void InitPanel()
	{
		tutorialPnl=Mgr.uiMgr.Add<ColorTutorialPanel>();
	}

	private void OnTouchStart(object[] args)
	{
		// In step 1, the first touch hides the hand hint shown by OnFinish1.
		if (currentTutorial == 1) {
			tutorialPnl.HideAll ();
		}
	}

	private void StartTutorial1(){
		chapter.planeCom.Idle ();
		tutorialPnl.ShowTutorial1 ();
		tutorialPnl.onClickCloseCb = OnFinish1;
	}

	private void StartTutorial2(){
		chapter.planeCom.BuffInvincible (-1f,false);
		chapter.planeCom.Idle ();
		currentTutorial = 2;
		CreateOneEnemy (new List<eColor> {eColor.Blue});
		ChangeColorStateColor ();
		tutorialPnl.ShowTutorial2 ();
		tutorialPnl.onClickCloseCb = OnFinish2;
	}
    
	private void StartTutorial3(){
		chapter.planeCom.Idle ();
		currentTutorial = 3;
		// Ten enemies, each randomly blue or red.
		for (int i = 0; i < 10; i++) {
			CreateOneEnemy (new List<eColor> {eColor.Blue,eColor.Red});
		}
		tutorialPnl.ShowTutorial3 ();
		chapter.planeCom.skill.AddDeltaTime ();
		chapter.planeCom.skill.AddDeltaTime ();
		chapter.planeCom.skill.AddDeltaTime ();
		chapter.planeCom.skill.AddDeltaTime ();
		chapter.planeCom.skill.AddDeltaTime ();
		chapter.planeCom.skill.AddDeltaTime ();
		chapter.planeCom.skill.AddDeltaTime ();
		tutorialPnl.onClickCloseCb = OnFinish3;
	}

	private void OnFinish1(){
		// The plane starts attacking 0.1 seconds after the tip closes.
		SupportBehavior.inst.AddCbAfter(0.1f,()=>{
			chapter.planeCom.FlyAndAtk();
		});
		// Only after the tip closes does Execute begin watching for the plane to turn red.
		currentTutorial = 1;
		tutorialPnl.HideAll ();
		tutorialPnl.ShowHandTutorial ();
	}

	private void OnFinish2(){
		SupportBehavior.inst.AddCbAfter(0.1f,()=>{
			chapter.planeCom.FlyAndAtk();
		});
		tutorialPnl.HideAll ();
	}

	private void OnFinish3(){
		chapter.planeCom.FlyAndAtk ();
		Mgr.uiMgr.Close<ColorTutorialPanel> (false);
	}

	void CreatePlayer(){
		int planeId = SaveStatic.GetCurrentPlaneId ();
		chapter.AddPlane (planeId, new Vector3 (0, -300, 0));//初始化战机
		chapter.planeCom.Idle ();
		chapter.planeCom.SetColor (eColor.Blue,true);
	}

	void CreateColorStation(){
		// Step 1 offers only red. ChangeColorStateColor rebuilds the station with red and blue for
		// step 2.
		chapter.CreateColorStation (new List<eColor>{eColor.Red}, Vector3.zero);
	}

	void ChangeColorStateColor(){
		chapter.CreateColorStation (new List<eColor>{eColor.Red,eColor.Blue}, Vector3.zero);
	}

	public override void Execute(){
		// At -1 nothing runs, not even the refreshes, while the next step waits on its one-second
		// delay.
		if (currentTutorial >= 0) {
			if (currentTutorial == 1) {
				if (chapter.planeCom.GetColor () == eColor.Red) {
					// Setting -1 right away makes sure the next step is scheduled only once.
					currentTutorial = -1;
					SupportBehavior.inst.AddCbAfter (1f, StartTutorial2);
				}
			} else {
				if (currentTutorial == 2) {
					if (chapter.enemies.Count == 0) {
						currentTutorial = -1;
						SupportBehavior.inst.AddCbAfter (1f, StartTutorial3);
					}
				} else if (currentTutorial == 3) {
					CheckIfWin ();
				}
				RefreshEnemies ();
				RefreshPlaneTarget ();
				RefreshBullets ();
			}
		}
	}

	private void CreateOneEnemy(List<eColor> colors){
		int createIndex = Random.Range(0,enemiesInChapter.Count);
		int createId=enemiesInChapter[createIndex];
		// -1 for both HP values is the same marker CreateEnemy uses for default HP.
		chapter.AddEnemy (createId, GamePanel.GetEnemyRandomBirthPos(),true,false,colors[Random.Range(0,colors.Count)],-1,-1);
	}
	protected virtual void RefreshEnemies(){
		for (int i = 0; i < chapter.enemies.Count; i++) {
			if (chapter.enemies [i] != null && GamePanel.IsOutOfScreen (chapter.enemies [i].transform.localPosition)) {
				if (chapter.enemies [i].IsOutOfScreen () == false) {
					EvtDispatcher.Trigger(Events.OnEnemyDead, chapter.enemies[i], false);
				} else {

				}
			} else if (chapter.enemies [i] != null) {
				chapter.enemies [i].SetIsOutOfScreen (false);
			}
		}
	}

	protected virtual void RefreshPlaneTarget(){

		float min = float.MaxValue;
		IHitable target = null;
		eColor color = chapter.planeCom.GetColor ();
		for (int i = 0; i < chapter.targets.Count; i++) {
			if (chapter.targets [i].CanHit () && GameStatic.IsColorCanShoot (color, chapter.targets [i].GetColor ())) {
				float range = Vector3.Distance (chapter.targets [i].GetLocalPos (), chapter.planeCom.transform.localPosition);
				if (range < chapter.planeCom.GetAtkRange () && range < min) {
					min = range;
					target = chapter.targets [i];
				}
			}
		}
		chapter.planeCom.SetTarget (target);
		chapter.planeCom.SetTargetList (chapter.targets);
	}

	protected virtual void RefreshBullets(){
		for (int i = 0; i < chapter.bullets.Count; i++) {
			if (GamePanel.IsOutOfScreen (chapter.bullets [i].transform.localPosition)) {
				chapter.DisposeBullet (chapter.bullets [i]);
			} else {
				chapter.bullets [i].isOutOfScreen = false;
			}
		}
		for(int i=0;i<chapter.retinueBullets.Count;i++){
			if (GamePanel.IsOutOfScreen (chapter.retinueBullets [i].transform.localPosition)) {
				chapter.DisposeRetinueBullet (chapter.retinueBullets [i]);
			}
		}
	}

	private void CheckIfWin(){
		if (currentTutorial==3 && chapter.enemies.Count == 0) {
			chapter.EndGame (true);
		}
	}
	public override void Exit () {
		// Removes the listener added in InitEvent; the tutorial panel is not closed here.
		EvtDispatcher.RemoveListener(Events.OnTouchStart, OnTouchStart);
	}
}

/// <summary>
/// Ends an endless run. The plane is always disposed. Coins are offered only when the score beats
/// the saved high score, which is saved in Enter before the panel appears.
/// </summary>
public class EndlessChapterEndGameState : BaseState {
	private EndlessChapterCom chapter;
	private EndlessChapterEndPanel endPanel;
	private bool isWin;
	private bool finishCanGetCoin;

	public EndlessChapterEndGameState(EndlessChapterCom chp,bool w){
		chapter = chp;
		isWin = w;
	}
	public override void Enter () {
		chapter.ResetColorStation ();
		chapter.planeCom.Idle ();
		chapter.planeCom.skill.StopSkill ();
		chapter.ShowEndAnim ();
		chapter.DisposeSprites();
		chapter.DisposeChest();
		chapter.DisposeEnemies();	
		PlayPlaneDeadAnim ();
		JudgeGetCoin ();

		SupportBehavior.inst.AddCbAfter (1.0f, ShowEndPanel);
	}

	private void PlayPlaneDeadAnim()
	{
		chapter.DisposePlane ();
	}

	private void JudgeGetCoin(){
		// The comparison is strict, so tying the record earns nothing: a best of 500 and a score
		// of 500 gives no coins.
		if (chapter.totalScore > SaveStatic.GetHighestScore ()) {
			SaveStatic.SetHighestScore (chapter.totalScore);
			Mgr.analyMgr.Event ("EndlessHighScore", chapter.totalScore.ToString());
			finishCanGetCoin = true;
		} else {
			Mgr.analyMgr.Event ("Endless_Not_HighScore");
			finishCanGetCoin = false;
		}
	}

	void ShowEndPanel(){
		endPanel = Mgr.uiMgr.Add<EndlessChapterEndPanel> ();
		endPanel.InitDatas (OnPass);
		endPanel.isWin = isWin;
		// Because Enter has already saved any new record, both values are equal on a record run.
		endPanel.SetScore (SaveStatic.GetHighestScore (), chapter.totalScore);
		if (finishCanGetCoin) { 
			endPanel.ShowCanGetCoinGroup ();
			endPanel.ShowEndPanel (chapter.GetChapterCoin ());
		} else {
			// In this branch ShowEndPanel is not called with a coin amount.
			endPanel.ShowCannotGetCoinGroup ();
		}
	}

	/// <summary>
	/// Adds the panel's total to the saved coins after raising OnChapterEnd and closing the panel.
	/// </summary>
	void OnPass(long totalCoin){
		EvtDispatcher.Trigger(Events.OnChapterEnd);
		Mgr.uiMgr.Close<EndlessChapterEndPanel> (false);
		long currentCoin = SaveStatic.GetCoin ();
		SaveStatic.SetCoin (totalCoin + currentCoin);
	}
	public override void Execute(){
	}
	public override void Exit () {
		if (SupportBehavior.inst != null) {
			SupportBehavior.inst.RemoveCb (ShowEndPanel);
		}
		Mgr.uiMgr.Close<EndlessChapterEndPanel>(false);
	}
}
