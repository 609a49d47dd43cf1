/*
 * Static message hub holding at most one delegate per (NotificationType, event index) cell, in a
 * table sized by the End members of both enums. AddListener stores or combines a handler after
 * OnListenerAdding checks range, duplicates and signature. RemoveListener checks the signature,
 * then subtracts the handler. Push casts the cell to the exact Callback type for its argument
 * count and invokes it. Each cell holds a single delegate type, so add, remove and push must use
 * the same type arguments for a given cell.
 */
using System;
using UnityEngine;

public class Notification
{
	public delegate void Callback();
	public delegate void Callback<T>(T arg1);
	public delegate void Callback<T, U>(T arg1, U arg2);
	public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3); 
	public delegate void Callback<T, U, V, W>(T arg1, U arg2, V arg3, W arg4); 

	/// <summary>
	/// Indexed as [type, event]; a null cell means no listener.
	/// </summary>
	static Delegate[,] eventTable = new Delegate[(int)NotificationType.End,(int)NotificationEvent.End];

	/// <summary>
	/// The three Cleanup overloads null all cells, one type's row, or a single cell. An index
	/// outside the array throws IndexOutOfRangeException.
	/// </summary>
	public static void Cleanup() {
		for(int t = 0; t < (int) NotificationType.End; ++t)
		{
			for(int e =0; e< (int) NotificationEvent.End; ++e)
			{
				eventTable[t,e] = null;
			}
		}
	}
    /// <summary>
    ///     Cleanup 
    /// </summary>
    public static void Cleanup( NotificationType type)
    {
        for (int e = 0; e < (int)NotificationEvent.End; ++e)
        {
            eventTable[(int)type, e] = null;
        }
    }

    /// <summary>
    ///  Cleanup
    /// </summary>
    public static void Cleanup(NotificationType type, int typeEx)
    {
        eventTable[(int)type,typeEx] = null;
    }

    #region help
    public static void PrintEventTable()
	{
		Debug.Log("\t\t\t=== Notification PrintEventTable ===");
		
		for(int t = 0; t < (int) NotificationType.End; ++t)
		{
			for( int e = 0; e < (int) NotificationEvent.End; ++e)
			{
				if( eventTable[t,e] != null)
				{
					// Logs only occupied cells; for a combined delegate, Method names its last
					// handler.
					Debug.Log(string.Format("\t\t\t【{0}】【{1}】{2}",(NotificationType) t,(NotificationEvent)e,eventTable[t,e].Method.ToString() ));
				}
			}
		}
    }
	public class ListenerException : Exception
	{
		/// <summary>
		/// Thrown by OnListenerRemoving when the removed handler's type differs from the cell's.
		/// </summary>
		public ListenerException(string msg) : base(msg)
		{
        }

        
    }
	/// <summary>
	/// Built by CreatePushSignatureException and thrown by every Push overload when the cell holds
	/// another delegate type.
	/// </summary>
	public class BroadcastException : Exception
	{
		public BroadcastException(string msg) : base(msg)
        {
        }
	}

	public static bool OnListenerAdding(NotificationType eventType,int eventTypeEx, Delegate listenerBeingAdded,bool append)
	{
		// An index at or past NotificationEvent.End is refused with an error log instead of
		// writing out of range.
		if( eventTypeEx >= (int) NotificationEvent.End)
		{
			Debug.LogError(string.Format("Notification.eventTable超界了！ModelViewTypeEx.end:{0},ModelViewType:【{1}:{2}】", NotificationEvent.End,eventType,eventTypeEx));
			return false;
		}
		Delegate existingDelegate = eventTable[(int)eventType,eventTypeEx];
		if( existingDelegate != null)
		{
			// Without append, the new handler replaces the old one once the type check below
			// passes. The warning appears only when DebugManager's NotificationWarning is on.
			if( append == false)
			{
				if( MonoSingleton<DebugManager>.instance.NotificationWarning )
				{
					Debug.LogWarning(string.Format("Notification.AddListener({0}, {1})已经存在！如果您是要添加一个委托而不是替换，请把append设置为true",eventType,eventTypeEx));
				}
			}else
			{

				// With append, a handler equal to one already in the invocation list (same method
				// and target) is refused, so it never runs twice per push.
				Delegate[] delArray = existingDelegate.GetInvocationList();
				foreach(Delegate d in delArray)
				{
					if( d == listenerBeingAdded)
					{
						Debug.LogError(string.Format("Notification之前的已经有完全相同监听者，监听者【{0}：{1}】【{2}：{3}】",eventType,eventTypeEx,existingDelegate.Target,existingDelegate.Method.Name));
						return false;
					}
				}
			}
			// Runs in both modes, so a cell's delegate type can change only after the cell is
			// emptied. For example, a Callback<int> cell refuses a Callback<string>.
			if( existingDelegate.GetType() != listenerBeingAdded.GetType())
			{
				Debug.LogError(string.Format("Notification之前的已经有监听者，且与现在的参数不一致【{0}{1}】 之前监听者为【{2}{3}】新增加的监听者【{4}{5}】",
				                             eventType,eventTypeEx,existingDelegate.Target,existingDelegate.Method.Name,listenerBeingAdded.Target,listenerBeingAdded.Method.Name));
				return false;
			}
		}
		return true;
	}
	
	public static void OnListenerRemoving(NotificationType eventType, int eventTypeEx,Delegate listenerBeingRemoved)
	{
		Delegate existingDelegate = eventTable[(int)eventType,eventTypeEx];
		// Unlike adding, a mismatch here throws ListenerException instead of logging; an empty
		// cell passes.
		if(existingDelegate != null && existingDelegate.GetType() != listenerBeingRemoved.GetType())
		{
			throw new ListenerException( string.Format("Attempting to remove listener with inconsistent signature for event type {0}. "
			                                           +"Current listeners have type {1} and listener being removed has type {2}",
			                                           eventType, existingDelegate.GetType().Name, listenerBeingRemoved.GetType().Name));
		}
	}
	
	public static void OnListenerRemoved(NotificationType eventType, int eventTypeEx) {
		// Empties the cell outright, whatever it held.
		eventTable[(int)eventType,eventTypeEx] = null;
	}
	
	public static bool OnPush(NotificationType eventType ,int eventTypeEx)
	{
		// An empty cell is not an error: the push is skipped and false is returned, with a warning
		// only when NotificationWarning is on.
		if( eventTable[(int)eventType,eventTypeEx] == null)
		{
			if( MonoSingleton<DebugManager>.instance.NotificationWarning )
			{
				Debug.LogWarning(string.Format("Notification.Push message【{0}】【{1}】 but no listener found. Try marking the message with Messenger.MarkAsPermanent.",eventType,eventTypeEx));
			}
			return false;
		}
		return true;
	}
	
	public static BroadcastException CreatePushSignatureException(NotificationType eventType, int eventTypeEx)
	{
		return new BroadcastException( string.Format("Push message【{0}】【{1}】 but listeners have a different signature than the broadcaster.",eventType,eventTypeEx));
	}
    #endregion
    #region Add Listener
    public static void AddListener(NotificationType eventType, int eventTypeEx, Callback handler, bool append = false)
	{
		if( OnListenerAdding(eventType,eventTypeEx,handler,append) == false ){
			return;
		}
		// Combining keeps invocation order, so earlier handlers run first on Push.
		if(append)
			eventTable[(int) eventType ,eventTypeEx] = (Callback)eventTable[(int) eventType ,eventTypeEx] + handler;
		else
			eventTable[(int) eventType ,eventTypeEx] = handler;
	}

	public static void AddListener<T>(NotificationType eventType, int eventTypeEx, Callback<T> handler, bool append = false)
	{
		if( OnListenerAdding(eventType,eventTypeEx,handler,append) == false ){
			return;
		}
		if(append)
			eventTable[(int) eventType ,eventTypeEx] = (Callback<T>)eventTable[(int) eventType ,eventTypeEx] + handler;
		else
			eventTable[(int) eventType ,eventTypeEx] = handler;
	}

	public static void AddListener<T, U>(NotificationType eventType, int eventTypeEx, Callback<T, U> handler, bool append = false)
	{
		if( OnListenerAdding(eventType,eventTypeEx,handler,append) == false ){
			return;
		}
		if(append)
			eventTable[(int) eventType ,eventTypeEx] = (Callback<T, U>)eventTable[(int) eventType ,eventTypeEx] + handler;
		else
			eventTable[(int) eventType ,eventTypeEx] = handler;
	}

	public static void AddListener<T, U, V>(NotificationType eventType, int eventTypeEx, Callback<T, U, V> handler, bool append = false)
	{
		if( OnListenerAdding(eventType,eventTypeEx,handler,append) == false ){
			return;
		}
		if(append)
			eventTable[(int) eventType ,eventTypeEx] = (Callback<T, U, V>)eventTable[(int) eventType ,eventTypeEx] + handler;
		else
			eventTable[(int) eventType ,eventTypeEx] = handler;
	}

	public static void AddListener<T, U, V, W>(NotificationType eventType, int eventTypeEx, Callback<T, U, V, W> handler, bool append = false)
	{
		if( OnListenerAdding(eventType,eventTypeEx,handler,append) == false ){
			return;
		}
		if(append)
			eventTable[(int) eventType ,eventTypeEx] = (Callback<T, U, V, W>)eventTable[(int) eventType ,eventTypeEx] + handler;
		else
			eventTable[(int) eventType ,eventTypeEx] = handler;
	}
    #endregion

    #region Remove Listener
    public static void RemoveListener(NotificationType eventType, int eventTypeEx, Callback handler)
	{
		OnListenerRemoving(eventType,eventTypeEx, handler);
		// Subtraction removes the last matching occurrence. Removing the final handler leaves the
		// cell null; removing an absent handler leaves it unchanged.
		eventTable[(int) eventType ,eventTypeEx] = (Callback)eventTable[(int) eventType ,eventTypeEx] - handler;
	}

	public static void RemoveListener<T>(NotificationType eventType, int eventTypeEx, Callback<T> handler)
	{
		OnListenerRemoving(eventType,eventTypeEx, handler);
		eventTable[(int) eventType ,eventTypeEx] = (Callback<T>)eventTable[(int) eventType ,eventTypeEx] - handler;
	}

	public static void RemoveListener<T, U>(NotificationType eventType, int eventTypeEx, Callback<T, U> handler)
	{
		OnListenerRemoving(eventType,eventTypeEx, handler);
		eventTable[(int) eventType ,eventTypeEx] = (Callback<T, U>)eventTable[(int) eventType ,eventTypeEx] - handler;
	}

	public static void RemoveListener<T, U, V>(NotificationType eventType, int eventTypeEx, Callback<T, U, V> handler)
	{
		OnListenerRemoving(eventType,eventTypeEx, handler);
		eventTable[(int) eventType ,eventTypeEx] = (Callback<T, U, V>)eventTable[(int) eventType ,eventTypeEx] - handler;
	}

	public static void RemoveListener<T, U, V, W>(NotificationType eventType, int eventTypeEx, Callback<T, U, V, W> handler)
	{
		OnListenerRemoving(eventType,eventTypeEx, handler);
		eventTable[(int) eventType ,eventTypeEx] = (Callback<T, U, V, W>)eventTable[(int) eventType ,eventTypeEx] - handler;
	}
    #endregion

    #region Call Notify
    /// <summary>
    /// eventTypeEx must box an int or an int-based enum, because the unboxing cast throws
    /// InvalidCastException for other types. An exception from a handler stops the remaining
    /// handlers of a combined delegate.
    /// </summary>
    public static void Push( NotificationType eventType ,object eventTypeEx)
	{
		if( OnPush(eventType, (int)eventTypeEx) == false ){
			return;
		}
		Callback callback = eventTable[(int) eventType ,(int)eventTypeEx] as Callback;
		if( callback != null )
		{
			callback();
		}else{
			throw CreatePushSignatureException(eventType,(int)eventTypeEx);
		}
	}

	public static void Push<T>(NotificationType eventType , object eventTypeEx, T arg1)
	{

		if( OnPush(eventType,(int)eventTypeEx) == false ){
			return;
		}
		// The as-cast matches only Callback<T> with the same T. For example, pushing an int to a
		// Callback<long> cell throws BroadcastException.
		Callback<T> callback = eventTable[(int) eventType ,(int)eventTypeEx] as Callback<T>;
		if( callback != null )
		{
			callback(arg1);
		}else{
			throw CreatePushSignatureException(eventType,(int)eventTypeEx);
		}
	}

	public static void Push<T, U>(NotificationType eventType , object eventTypeEx, T arg1, U arg2)
	{
		
		if( OnPush(eventType,(int)eventTypeEx) == false ){
			return;
		}
		Callback<T,U> callback = eventTable[(int) eventType ,(int)eventTypeEx] as Callback<T, U>;
		if( callback != null )
		{
			callback(arg1, arg2);
		}else{
			throw CreatePushSignatureException(eventType,(int)eventTypeEx);
		}
	}

	public static void Push<T, U, V>(NotificationType eventType , object eventTypeEx, T arg1, U arg2, V arg3)
	{

		if( OnPush(eventType,(int)eventTypeEx) == false ){
			return;
		}
		Callback<T, U, V> callback = eventTable[(int) eventType ,(int)eventTypeEx] as Callback<T, U, V>;
		if( callback != null )
		{
			callback(arg1, arg2, arg3);
		}else{
			throw CreatePushSignatureException(eventType,(int)eventTypeEx);
		}
	}

	public static void Push<T, U, V, W>(NotificationType eventType, object eventTypeEx, T arg1, U arg2, V arg3, W arg4)
	{
		if( OnPush(eventType,(int)eventTypeEx) == false ){
			return;
		}
		Callback<T, U, V, W> callback = eventTable[(int) eventType ,(int)eventTypeEx] as Callback<T, U, V, W>;
		if( callback != null )
		{
			callback(arg1, arg2, arg3,arg4);
		}else{
			throw CreatePushSignatureException(eventType,(int)eventTypeEx);
		}
	}
    #endregion

}
