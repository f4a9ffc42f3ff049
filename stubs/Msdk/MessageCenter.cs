/*
 * Stand-in for MessageCenter of the Tencent MSDK platform SDK (its Unity plug-in): the scene object
 * through which the SDK's asynchronous answers come back. WGPlatform posts each answer here and
 * it is delivered in the next Update, on the main thread, as the SDK's callbacks are.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Msdk
{
    public class MessageCenter : MonoBehaviour
    {
        private static MessageCenter m_instance;

        private Queue<Action> m_answers = new Queue<Action>();

        public static MessageCenter Instance
        {
            get
            {
                if (m_instance == null)
                {
                    GameObject go = new GameObject("MessageCenter");
                    DontDestroyOnLoad(go);
                    m_instance = go.AddComponent<MessageCenter>();
                }
                return m_instance;
            }
        }

        public void Init()
        {
            Debug.Log("MessageCenter Init");
        }

        internal void Post(Action answer)
        {
            m_answers.Enqueue(answer);
        }

        void Update()
        {
            // Answers posted while these run wait for the next frame, as a new callback would.
            int count = m_answers.Count;
            for (int i = 0; i < count; i++)
            {
                m_answers.Dequeue()();
            }
        }
    }
}
