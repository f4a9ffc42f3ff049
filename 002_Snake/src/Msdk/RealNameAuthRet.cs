/*
 * Result of a real-name check: the shared callback result plus an error code, filled from JSON by
 * ParseJson and printed by ToString.
 */
using System;
using System.Text;
using LitJson;
using UnityEngine;

namespace Msdk
{
	public class RealNameAuthRet : CallbackRet
    {
		public int errorCode;
        public RealNameAuthRet()
		{
        }

		public int _errorCode
		{
			get
			{
				return errorCode;
			}
			set
			{
				errorCode = value;
			}
		}

		public static RealNameAuthRet ParseJson(string json)
		{
			try
			{
				RealNameAuthRet ret = JsonMapper.ToObject<RealNameAuthRet>(json);
                return ret;
            }
			catch (Exception e)
			{
				Debug.Log("errro:" + e.Message + "\n" + e.StackTrace);
            }
			return new RealNameAuthRet();
        }

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder(base.ToString());
			sb.AppendLine("errorCode:" + errorCode);

			return sb.ToString();
        }
	}
}
