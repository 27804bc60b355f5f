using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sends a message to an object on a later frame, e.g. so that a trigger callback does not
/// destroy or respawn the player in the middle of physics. Level and menu scenes add this
/// component; if no instance is alive when a message is queued, one is made on a new object.
/// </summary>
public class RW_DelayedMessage : MonoBehaviour
{
	private class Message
	{
		public GameObject Target;
		public string Name;
		public bool DontRequireReceiver;
		public object[] Args;
		public int Frame;
	}

	private static RW_DelayedMessage instance;

	private static List<Message> queued = new List<Message>();

	/// <summary>
	/// Queues target.SendMessage(message[, args[0]]). With no args the method is called without
	/// a parameter; receivers take at most one. dontRequireReceiver is true for messages the
	/// target may not handle.
	/// </summary>
	public static void QueueMessage(GameObject target, string message, bool dontRequireReceiver, params object[] args)
	{
		if (instance == null)
		{
			instance = new GameObject("RW_DelayedMessage").AddComponent<RW_DelayedMessage>();
		}

		Message queuedMessage = new Message();
		queuedMessage.Target = target;
		queuedMessage.Name = message;
		queuedMessage.DontRequireReceiver = dontRequireReceiver;
		queuedMessage.Args = args;
		queuedMessage.Frame = Time.frameCount;
		queued.Add(queuedMessage);
	}

	public void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void Update()
	{
		if (instance == null)
		{
			instance = this;
		}
		if (instance != this)
		{
			return;
		}

		// Only messages queued on an earlier frame; a receiver may queue more while this runs.
		List<Message> sending = queued.FindAll(m => m.Frame != Time.frameCount);
		queued.RemoveAll(m => m.Frame != Time.frameCount);
		foreach (Message message in sending)
		{
			// A target destroyed in the meantime is skipped.
			if (message.Target == null)
			{
				continue;
			}

			SendMessageOptions options = message.DontRequireReceiver ? SendMessageOptions.DontRequireReceiver : SendMessageOptions.RequireReceiver;
			if (message.Args == null || message.Args.Length == 0)
			{
				message.Target.SendMessage(message.Name, options);
			}
			else
			{
				message.Target.SendMessage(message.Name, message.Args[0], options);
			}
		}
	}
}
