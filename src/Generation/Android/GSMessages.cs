/*
 * Registers typed handlers for two kinds of server script message and passes each received message
 * to one static listener per kind. A static constructor stores a factory under a fixed key.
 * Incoming data with that key can then become the matching class, whose NotifyListeners calls
 * Listener if one is set.
 */
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages {
	public class ScriptMessage_oneshot_notification : ScriptMessage {
		 public ScriptMessage_oneshot_notification(GSData data) : base(data) {}
        
		 /// <summary>
		 /// Runs once, the first time the type is used, so the key is registered only after code
		 /// touches this class.
		 /// </summary>
		 static ScriptMessage_oneshot_notification() {
			 GSMessage.handlers.Add(".ScriptMessage_oneshot_notification", Create);
		 }
 
		 static private ScriptMessage_oneshot_notification Create(GSData data) {
			 var message = new ScriptMessage_oneshot_notification(data);
			 return message;
		 }

		 public static Action<ScriptMessage_oneshot_notification> Listener;
		 public override void NotifyListeners() {
			 if (Listener != null) {
				 Listener(this);
			 }
		 }
	}

	public class ScriptMessage_push_test : ScriptMessage {
		 public ScriptMessage_push_test(GSData data) : base(data) {}
        
		 static ScriptMessage_push_test() {
			 GSMessage.handlers.Add(".ScriptMessage_push_test", Create);
		 }
 
		 static private ScriptMessage_push_test Create(GSData data) {
			 var message = new ScriptMessage_push_test(data);
			 return message;
		 }

		 public static Action<ScriptMessage_push_test> Listener;
		 public override void NotifyListeners() {
			 if (Listener != null) {
				 Listener(this);
			 }
		 }
	}

}
