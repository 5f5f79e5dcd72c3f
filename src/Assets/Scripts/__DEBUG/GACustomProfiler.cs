/*
 * Collects performance figures during a battle and uploads them to GameSparks. startRecording
 * starts two stopwatch timers, resets the event list and schedules takeSnapshot once a second.
 * Each snapshot reads the ping and network-tick interval windows, the frame and physics step
 * counts, per-code event counts and Unity profiler stats into a ProfilerSnapshot. endRecording
 * stops the timers and snapshots, then calls exportToGameSparks, which converts everything into
 * GSData lists and sends them tagged with the room name. The record is cleared only after a
 * successful send.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;

using GA.Network;

using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

using Debug = UnityEngine.Debug;

namespace GA {
	public class GACustomProfiler : MonoBehaviour {
		
		/// <summary>
		/// This is the single shared instance, created on demand by getGAProfiler.
		/// </summary>
		private static GACustomProfiler profiler = null;

		// constants, determine the amount of samples for frequent update values, and the timing window for per-second values
		const int m_pingResolution = 10;
		const int m_networkTickResolution = 10;
		const float m_framerateResolution = 1.0f;

		/// <summary>
		/// Holds one entry per takeSnapshot call, which is one per second of recording; clearRecord
		/// empties it.
		/// </summary>
		private List<ProfilerSnapshot> m_record;

		// different tracked attributes
		private SampledAttribute m_ping;
		private SampledAttribute m_networkSendTick;
		private TimedAttribute m_framerate;
		private TimedAttribute m_physicsFramerate;
		private SampledAttribute m_networkRecieveTick;

		/// <summary>
		/// Counts events per byte code between snapshots; trackEvent feeds it.
		/// </summary>
		private individualEventTracker m_individualtEvents;

		private UnityProfilerTracker m_unityTracker;

		/// <summary>
		/// Timestamped markers exported as EventList, with times measured from prep.
		/// </summary>
		private EventTracker m_events;
		private MethodTracker m_methodTimes;

		/// <summary>
		/// This runs when AddComponent builds the component, so every tracker exists before any
		/// track call. Sampled trackers keep the last 10 intervals, and timed trackers report a
		/// 1-second window.
		/// </summary>
		private GACustomProfiler() {
			m_record = new List<ProfilerSnapshot>();
			m_ping = new SampledAttribute(m_pingResolution);
			m_networkSendTick = new SampledAttribute(m_networkTickResolution);
			m_framerate = new TimedAttribute(m_framerateResolution);
			m_physicsFramerate = new TimedAttribute (m_framerateResolution);
			m_networkRecieveTick = new SampledAttribute(m_networkTickResolution);

			m_events = new EventTracker();

			m_individualtEvents = new individualEventTracker(m_framerateResolution);

			m_unityTracker = new UnityProfilerTracker();

			m_methodTimes = new MethodTracker ();
		}
		
		void Update () {
		}

		void FixedUpdate() {
			// One count is added per physics step, so at a 0.02s fixed timestep a one-second
			// snapshot holds about 50.
			trackPhysicsFrameRate ();
		}

		public void trackFrameRate() {
			m_framerate.AddSample ();
		}

		public void trackPhysicsFrameRate() {
			m_physicsFramerate.AddSample ();
		}

		public void trackPing() {
			m_ping.AddSample ();
		}

		public void trackNetworkSendTick() {
			m_networkSendTick.AddSample ();
		}

		public void trackNetworkRecieveTick() {
			m_networkRecieveTick.AddSample ();
		}

		public void trackEvent(byte e){
			m_individualtEvents.addEvent (e);
		}

		// Take a snapshot of all attributes
		public void takeSnapshot() {
			// The timed trackers reset their counts inside GetSample, so each snapshot holds only
			// what happened since the previous one. The argument order must match the
			// ProfilerSnapshot constructor, which takes the physics rate before the network ticks.
			m_record.Add (new ProfilerSnapshot (m_ping.GetSample(m_record.Count), 
			                                    m_framerate.GetSample(m_record.Count),
			                                    m_physicsFramerate.GetSample(m_record.Count),
			                                    m_networkSendTick.GetSample(m_record.Count), 
			                                    m_networkRecieveTick.GetSample(m_record.Count),
			                                    m_individualtEvents.GetSample(m_record.Count),
			                                    m_unityTracker.GetSample()));
		}

		public static GACustomProfiler getGAProfiler() {
			if (profiler == null) {
				// The first call creates a new GameObject to carry the profiler, and later calls
				// return that same instance.
				profiler = new GameObject ().AddComponent<GACustomProfiler> ();
			}	
			return profiler;
		}

		public void startTrackingMethod(MethodRecord.MethodName name) {
			m_methodTimes.startMethod (name);
		}

		public void endTrackingMethod(MethodRecord.MethodName name) {
			m_methodTimes.endMethod (name);
		}

		public void startRecording() {
			// track battle master
			m_methodTimes.startMethod (MethodRecord.MethodName.battleMaster);
			// track network ping
			m_methodTimes.startMethod(MethodRecord.MethodName.test);

			m_events.prep ();
			// The first snapshot comes after one second and then every second. endRecording
			// cancels it by the same method name string, so renaming takeSnapshot breaks both
			// calls.
			InvokeRepeating ("takeSnapshot", 1.0f, 1.0f);
		}

		public void endRecording() {
			// The timers stop before the export so that getData returns their final elapsed time.
			m_methodTimes.endMethod (MethodRecord.MethodName.battleMaster);
			m_methodTimes.endMethod (MethodRecord.MethodName.test);
			CancelInvoke ("takeSnapshot");
			exportToGameSparks ();
		}

		public void exportToGameSparks() {
			List<GSData> dataList = new List<GSData>();
			// Each snapshot becomes one GSData with flat ping, frame-rate, physics-rate and
			// network-tick fields plus two nested maps.
			for (int i = 0; i < m_record.Count; i++) {
				GSData data = new GSData();
				data.BaseData.Add("pingTime", m_record[i].ping.time);
				data.BaseData.Add("pingNumSamples", m_record[i].ping.numSamples);
				data.BaseData.Add("frameRateTime", m_record[i].framerate.time);
				data.BaseData.Add("frameRateNumSamples", m_record[i].framerate.numSamples);
				data.BaseData.Add("physicsFrameRateTime", m_record[i].physicsFrameRate.time);
				data.BaseData.Add("physicsFrameRateNumSamples", m_record[i].physicsFrameRate.numSamples);

				data.BaseData.Add("networkSendRateTime", m_record[i].networkSendTick.time);
				data.BaseData.Add("networkSendRateNumSamples", m_record[i].networkSendTick.numSamples);
				data.BaseData.Add("networkRecieveRateTime", m_record[i].networkRecieveTick.time);
				data.BaseData.Add("networkRecieveRateNumSamples", m_record[i].networkRecieveTick.numSamples);
	
				GSData events = new GSData ();
				foreach(string k in m_record[i].eventDictionary.Keys) {
					// Counts are turned into rates: a code seen 5 times in a 1-second window
					// exports 5.0.
					events.BaseData.Add(k+"", m_record[i].eventDictionary[k].numSamples / m_record[i].eventDictionary[k].time);
				}

				data.BaseData.Add ("eventDictionary", events);

				GSData unityStats = new GSData ();
				foreach(string k in m_record[i].unityProfilerDictionary.Keys) {
					// UnityProfilerTracker returns an empty map, so this nested object is sent
					// empty.
					unityStats.BaseData.Add(k+"", m_record[i].unityProfilerDictionary[k].time);
				}

				data.BaseData.Add ("unityProfilerDictionary", unityStats);

				dataList.Add(data);
			}

			List<GSData> events2 = new List<GSData> ();
			List<EventMarker> events3 = m_events.getEvents ();
			for (int i = 0; i < events3.Count; i++) {
				GSData evt = new GSData ();
				evt.BaseData.Add ("time", events3[i].time);
				evt.BaseData.Add ("eventCode", events3[i].eventCode);
				events2.Add (evt);
			}

			// Create a GSData set for each method
			List<GSData> timingStream = new List<GSData>();
			Dictionary<string, double> methodTimes = m_methodTimes.getData ();
			foreach (string method in methodTimes.Keys) {
				GSData methodTime = new GSData();
				// Each method name gets its own single-key GSData holding whole elapsed
				// milliseconds.
				methodTime.BaseData.Add(method, methodTimes[method]);
				timingStream.Add (methodTime);
			}

			new LogEventRequest ()
				.SetEventKey ("SaveProfilerOutput")
				.SetEventAttribute ("ProfilerOutput", dataList)
				.SetEventAttribute ("EventList", events2)
				.SetEventAttribute ("MethodTimes", timingStream)
				.SetEventAttribute ("BattleId", PhotonNetwork.Instance.LocalRoom.Name)
				.Send ((response) => {
					// Only a successful response clears the record. On error the data is kept and
					// the response is posted as GAMESPARKS_ERROR, so a later export would send it
					// again along with newer snapshots.
					if (!response.HasErrors){
						clearRecord();
					}else{
						Notification.Post("GAMESPARKS_ERROR",response);
					}
				});

		}

		/// <summary>
		/// After clearing, individual event codes remain as keys with zero counts.
		/// </summary>
		private void clearRecord() {
			m_ping.clear ();
			m_networkSendTick.clear ();
			m_framerate.clear ();
			m_physicsFramerate.clear ();
			m_networkRecieveTick.clear ();
			m_individualtEvents.clear ();
			m_events.clear ();
			m_record.Clear ();
		}

	}

	/// <summary>
	/// Holds one second's worth of readings, as built by takeSnapshot.
	/// </summary>
	public class ProfilerSnapshot{
		public ProfilerSample ping;
		public ProfilerSample framerate;
		public ProfilerSample networkSendTick;
		public ProfilerSample physicsFrameRate;
		public ProfilerSample networkRecieveTick;

		public Dictionary<string, ProfilerSample> eventDictionary;
		public Dictionary<string, ProfilerSample> unityProfilerDictionary;

		public ProfilerSnapshot(ProfilerSample p, 
		                        ProfilerSample f, 
		                        ProfilerSample fp,
		                        ProfilerSample ns, 
		                        ProfilerSample nr,
		                        Dictionary<string, ProfilerSample> ed,
		                        Dictionary<string, ProfilerSample> up){
			ping = p;
			framerate = f;
			physicsFrameRate = fp;
			networkSendTick = ns;
			networkRecieveTick = nr;
			eventDictionary = ed;
			unityProfilerDictionary = up;
		}
	}

	/// <summary>
	/// The meaning of the two figures depends on the producer. A SampledAttribute gives summed
	/// interval seconds and its buffer size; a TimedAttribute gives its window length and an event
	/// count.
	/// </summary>
	public class ProfilerSample{
		public float time;
		public int numSamples;
		public ProfilerSample(float t, int s){
			time = t;
			numSamples = s;
		}
	}

	/// <summary>
	/// A ring buffer of the most recent intervals between AddSample calls, with a running sum so
	/// that a read does no looping.
	/// </summary>
	public class SampledAttribute : GAAttributeTracker {
		private float[] samples;
		private float sampleSum;
		private int sampleCount;
		private float lastTime;
		public SampledAttribute(int resolution){
			sampleSum = 0;
			sampleCount = 0;
			samples = new float[resolution];
			// A negative lastTime means no call has been seen yet.
			lastTime = -1f;
		}
				
		//Returns the sum of the sampled intervals
		public ProfilerSample GetSample(int n = 0, string t = ""){
			// Reports the buffer size as numSamples, alongside the running sum.
			return new ProfilerSample(sampleSum, samples.Length);
		}

		public void clear() {
			samples = new float[samples.Length];
			sampleCount = 0;
			sampleSum = 0f;
			lastTime = -1f;
		}

		//Adds a sample to the list
		public void AddSample(){
			// The first call only stores the time. A call at Time.time 0 is treated the same way,
			// because the check needs a positive time.
			if (lastTime > 0f) {
				float sample = Time.time - lastTime;
				if (sampleCount >= samples.Length) {
					// Once the buffer is full, the slot about to be overwritten holds the oldest
					// interval. With a size of 10, the 11th interval (count 10) subtracts slot 0
					// and then writes into slot 0, so the sum covers the last 10 intervals.
					sampleSum -= samples [sampleCount % samples.Length];
				}
				sampleSum += sample;
				samples [sampleCount % samples.Length] = sample;
				sampleCount += 1;
			}
			lastTime = Time.time;
		}
	}

	//Abstracted Class for tracking an event count per second.
	public class TimedAttribute : GAAttributeTracker
	{
		private float time;
		private int sampleCount;
		private int samplesRecorded;
		/// <summary>
		/// This value is reported as the sample's time but plays no part in counting. The count is
		/// per second only when GetSample is called once per period, as takeSnapshot does.
		/// </summary>
		private float resolution;

		public TimedAttribute(float r)
		{
			resolution = r;
			sampleCount = 0;
			time = 0f;
		}
		
		//Returns the event count of a second, then restarts counting
		public ProfilerSample GetSample(int n = 0, string evt = "none"){
			// Reading resets the count, so a second call straight afterwards returns zero.
			ProfilerSample s = new ProfilerSample(resolution, sampleCount);
			sampleCount = 0;
			return s;
		}

		public void clear() {
			sampleCount = 0;
			time = 0f;
		}
		
		//Adds a sample to the list
		public void AddSample()
		{
			sampleCount += 1;
		}
	}

	// Keeps track of how many times in seconds certain events take place (such as cast skill 1, etc.)
	public class EventTracker {
		
		/// <summary>
		/// Stores Time.time at the last prep; marker times are seconds since then.
		/// </summary>
		private float startTime;

		private List<EventMarker> events;

		public EventTracker() {
			events = new List<EventMarker> ();
		}

		public void addEvent(byte eventCode) {
			// The code is stored as decimal text, so byte 7 becomes "7".
			events.Add (new EventMarker (Time.time - startTime, eventCode.ToString ()));
		}

		public void prep() {
			startTime = Time.time;
			// Markers from before the recording started are dropped here.
			events.Clear ();

		}

		public List<EventMarker> getEvents() {
			return events;
		}

		public void clear() {
			events.Clear ();
		}
	}

	public class EventMarker {
		public float time;
		public string eventCode;
		public EventMarker(float t, string c) {
			time = t;
			eventCode = c;
		}
	}

	/// <summary>
	/// Creates one TimedAttribute per distinct event code on first sight, so a snapshot lists only
	/// codes seen at least once.
	/// </summary>
	public class individualEventTracker{
		private Dictionary<string, TimedAttribute> events;
		private float resolution;
		public individualEventTracker(float r) {
			events = new Dictionary<string, TimedAttribute>();
			resolution = r;
		}

		public void addEvent(byte eventCode) {
			string s = eventCode.ToString ();
			if(!events.ContainsKey(s))
				events.Add(s, new TimedAttribute(resolution));
			events[s].AddSample();
		}

		public Dictionary<string, ProfilerSample> GetSample(int n = 0, string evt = "none") {
			Dictionary<string, ProfilerSample> result = new Dictionary<string, ProfilerSample> ();
			foreach (string o in events.Keys) {
				// Each per-code counter resets as it is read, so a code keeps appearing with a
				// zero count after it stops firing.
				result.Add(o, events[o].GetSample(n, o));
			}
			return result;
		}

		public void clear() {
			foreach (string o in events.Keys) {
				events[o].clear();
			}
		}
	}

	/// <summary>
	/// Holds no state; GetSample returns a new empty map each call.
	/// </summary>
	public class UnityProfilerTracker {

		public UnityProfilerTracker() {

		}

		public void addEvent() {

		}

		public Dictionary<string, ProfilerSample> GetSample() {
			Dictionary<string, ProfilerSample> result = new Dictionary<string, ProfilerSample> ();
			
			return result;
		}

		public void clear() {
		}
	}

	/// <summary>
	/// Keeps one stopwatch record per MethodName, created on the first start.
	/// </summary>
	public class MethodTracker {
		private Dictionary<MethodRecord.MethodName, MethodRecord> methodTimes;

		public MethodTracker() {
			methodTimes = new Dictionary<MethodRecord.MethodName, MethodRecord> ();
		}

		public void startMethod(MethodRecord.MethodName name) {
			if (!methodTimes.ContainsKey (name)) {
				methodTimes.Add(name, new MethodRecord());
			}

			// Starting a timer that is already running is ignored, so repeated start calls do not
			// restart it.
			if (!methodTimes[name].active) {
				methodTimes[name].start();
			}
		}

		public void endMethod(MethodRecord.MethodName name) {
			// Ending a name that was never started, or is not running, does nothing.
			if (methodTimes.ContainsKey (name)) {
				if (methodTimes [name].active) {
					methodTimes [name].end ();
				}
			}
		}

		public Dictionary<string, double> getData() {
			Dictionary<string, double> result = new Dictionary<string, double> ();
			foreach (MethodRecord.MethodName name in methodTimes.Keys) {
				// Keys are enum names from ToString, such as battleMaster, and these become the
				// exported field names.
				result.Add(name.ToString(), methodTimes[name].time);
			}
			return result;
		}
	}

	public class MethodRecord {
		public bool active;
		public double time;

		public Stopwatch timer;
		public MethodRecord() {
			active = false;
			time = 0;
			timer = new Stopwatch ();
			// The stopwatch is not reset after this, so start/end pairs accumulate: runs of 200ms
			// and then 300ms report 500.
			timer.Reset ();
		}

		public void start() {
			timer.Start ();
			active = true;
		}

		public void end() {
			timer.Stop ();
			// Time is stored in whole milliseconds, so sub-millisecond runs report 0 until they
			// add up.
			time = timer.ElapsedMilliseconds;
			active = false;
		}

		/// <summary>
		/// Renaming a member changes its exported key through getData.
		/// </summary>
		public enum MethodName {
			battleMaster, // This only exists to identify the full length of the battle
			test,
			// Pickup
			emptyUpdate,
			healthPickupUpdate,
			healthPickupActiveUpdate,
			speedPickupUpdate,
			speedPickupActiveUpdate,

			// MountAI
			mountAIUpdate,
			mountAIActiveUpdate,

			// PhotonNetwork
			photonNetworkUpdate,
			photonNetworkActiveUpdate,

			// Network Ping
			networkPingUpdate,
			networkPingActiveUpdate,


			// Shoutout
			shoutOutUpdate,
			shoutOutActiveUpdate,

			// MountSelection
			mountSelection, 
			mountSelectionActiveUpdate,


			// PodiumState
			podiumStateUpdate,
			podiumStateActiveUpdate,

			// PodiumScene
			podiumSceneUpdate,
			podiumSceneActiveUpdate, 

			// MatchMaking
			mathcMakingUpdate,
			matchMakingActiveUpdate,

			//CountdownKeeper
			countdownKeeperUpdate,
			countdownKeeperActiveUpdate,

			//Matchkeeper
			matchKeeperUpdate,
			matchKeeperActiveUpdate,

			//SkillManager
			skillManagerUpdate,
			skillUIDrawUpdate,

			//MountNetworkManager
			mountNetworkManagerUpdate,
			mountAttackFixedUpdate,

			//InBattle State
			inBattleStateUpdate,

			// Joystick Visibility
			joystickVisibilityUpdate,
			joystickVisisbilityDestroy,
			joystickVisibilityHidden,

			// Moving
			movingUpdate,
			movingUpdateActive,
			botMoveUpdate,

			//auto attacks
			boarAutoAttack,
			boarAutoAttackActive,

			phoenixAutoAttack,
			phoenixAutoAttackActive,

			rayAutoAttack,
			rayAutoAtackActive,

			scorpionAutoAttack,
			scorpionAutoAttackActive,

			unicornAutoAttack,
			unicornAutoAttackActive,

			networkMountItem,
			networkMountItemActive,

			mountSkill,
			mountSkillActive,

			arrowObject,
			arrowObjectActive,

			invisibleHelper,
			invisibleHelperActive
		}
	}

}
