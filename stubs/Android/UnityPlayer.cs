/*
 * Stand-in for the Java class com.unity3d.player.UnityPlayer of the Android app: the activity the
 * game runs in, and UnitySendMessage, through which the Java side answers the game. A message
 * reaches the named GameObject by SendMessage in the next frame, on the main thread, as in the
 * engine.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static com.skynet.sdk.SkyNetActivity currentActivity
        {
            get { return com.skynet.sdk.SkyNetActivity.Instance; }
        }

        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            UnitySendMessageQueue.Instance.Add(gameObjectName, methodName, message);
        }
    }

    /// <summary>
    /// Holds the sent messages until the next Update.
    /// </summary>
    public class UnitySendMessageQueue : MonoBehaviour
    {
        private static UnitySendMessageQueue m_instance;

        private Queue<string[]> m_messages = new Queue<string[]>();

        public static UnitySendMessageQueue Instance
        {
            get
            {
                if (m_instance == null)
                {
                    GameObject go = new GameObject("UnitySendMessageQueue");
                    DontDestroyOnLoad(go);
                    m_instance = go.AddComponent<UnitySendMessageQueue>();
                }
                return m_instance;
            }
        }

        public void Add(string gameObjectName, string methodName, string message)
        {
            m_messages.Enqueue(new string[] { gameObjectName, methodName, message });
        }

        void Update()
        {
            int count = m_messages.Count;
            for (int i = 0; i < count; i++)
            {
                string[] message = m_messages.Dequeue();
                GameObject go = GameObject.Find(message[0]);
                if (go == null)
                {
                    Debug.LogError("UnitySendMessage: object " + message[0] + " not found!");
                    continue;
                }
                go.SendMessage(message[1], message[2]);
            }
        }
    }
}
