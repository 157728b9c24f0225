/*
 * Keeps a life count in ResourceManager, capped at maxLifeCount, and refills it with a repeating
 * timer. Each timer finish adds one life and restarts the countdown. When time-change messages
 * report offline time, lives earned while away are added at once, and the timer is set to what is
 * left of the current interval. Going over the cap stops the timer; spending a life starts it
 * again.
 */
using UnityEngine;

public class LifeManager : Singleton<LifeManager>
{
	[SerializeField]
	private string lifeResourceKey;
	[SerializeField]
	private string lifeAwardKey;
	[SerializeField]
	private int lifeAwardCount;
	[SerializeField]
	private int timeUntilLifeAdd;
	[SerializeField]
	private int maxLifeCount;
	
	void Awake ()
	{
		Init();
	}
	
	void OnEnable ()
    {
		Messenger.AddListener(EventName.TimeManager.TimeChanged, TimeChanged);
		Messenger.AddListener<string>(EventName.UniBill.PurchaseComplete, GiveAward);
	}

	void OnDisable ()
    {
		Messenger.RemoveListener(EventName.TimeManager.TimeChanged, TimeChanged);
		Messenger.RemoveListener<string>(EventName.UniBill.PurchaseComplete, GiveAward);
	}
	
	public override void Init ()
	{
		DiagnosticManager.StartBegin(this);
		
		if (initialized) {
			return;
		}
		
		initialized = true;
		
		DontDestroyOnLoad(this);
		
		// Every method here refers to this timer by the name lifeTimeLeft.
		TimerManager.TimeData timer = TimerManager.createTimer("lifeTimeLeft", timeUntilLifeAdd, 0, true);
		timer.addOnUpdate = true;
		timer.timerFinishedEvent = timerFinishedInGame;
		
		DiagnosticManager.StartEnd(this);
	}
	
	private void GiveAward(string productId)
	{
		// Only a purchase whose product id equals lifeAwardKey grants lives; other purchases are
		// ignored.
		if (productId == lifeAwardKey) {
			AddLife(lifeAwardCount);
		}
	}
	
	public static System.Action OnLifeReceived;
	
	void timerFinishedInGame ()
	{
		AddLife(1);
		TimerManager.setTime("lifeTimeLeft", timeUntilLifeAdd);
		TimerManager.saveTimers();
		
		if (OnLifeReceived != null)
			OnLifeReceived();
	}
	
	void TimeChanged()
	{
		CalculateLife();
		if (TimerManager.hasTimerFinished("lifeTimeLeft")) {
			TimerManager.resetTimer("lifeTimeLeft");
			TimerManager.saveTimers();
		}
	}
	
	void CalculateLife()
	{
		if (TimeManager.instance.LocalOfflineTime > 0) {
			float rest;
			
			TimerManager.TimeData lifeTimeLeft = TimerManager.getTimer("lifeTimeLeft");
			
			float offlineTime = TimeManager.instance.LocalOfflineTime;
		
			// The timer value is divided by 1000 while timeUntilLifeAdd is used as whole seconds;
			// with an interval of 600 and 150000 left, 450 have elapsed, and 1000 offline gives
			// 1450 in total.
			float elapsedInInterval = timeUntilLifeAdd - (int)(lifeTimeLeft.time / 1000f);
			
			float totalElapsedTime = offlineTime + elapsedInInterval;
			
			int lifeCountToBeAdded = hlpManager.time.getTimeSpanCountWithRest(timeUntilLifeAdd, totalElapsedTime, out rest);
			
			AddLife(lifeCountToBeAdded);
			
			// The rest is time already spent in the unfinished interval, so the timer gets
			// interval minus rest; for example a rest of 250 with 600 sets 350.
			TimerManager.setTime("lifeTimeLeft", Mathf.RoundToInt(timeUntilLifeAdd - rest));
			TimerManager.saveTimers();
		}
	}
	
	private void turnTimerOff()
	{
		TimerManager.stopTimer("lifeTimeLeft");
		TimerManager.resetTimer("lifeTimeLeft");
	}

	private void turnTimerOn()
	{
		TimerManager.startTimer("lifeTimeLeft");
	}
	
	public bool isLifeFull ()
	{
		if (GetLifeCount() >= maxLifeCount) {
			return true;
		}
		return false;
	}
	
	public void AddLife(int count)
	{
		int currentLife = ResourceManager.instance.getResourceValue(lifeResourceKey);
		currentLife += count;
		
		// Only going over the cap stops the timer: at a max of 5, adding 1 to 4 gives 5 and the
		// timer keeps running.
		if (currentLife > maxLifeCount) {
			turnTimerOff();
			currentLife = maxLifeCount;
		}
		
		ResourceManager.instance.setResourceValue(lifeResourceKey, currentLife);
		ResourceManager.instance.saveResources();
	}
	
	public void SubLife(int count)
	{
		// The timer starts before the subtraction, so the refill begins with the first life spent
		// from a full count.
		turnTimerOn();
		ResourceManager.instance.subResourceValue(lifeResourceKey, count);
		ResourceManager.instance.saveResources();
	}

	public int GetLifeCount ()
	{
		return ResourceManager.instance.getResourceValue(lifeResourceKey);
	}
}
