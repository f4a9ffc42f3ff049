/*
 * Declares Msdk callback delegate types; each takes one result object and returns void, so a
 * handler method must accept exactly that result type.
 */
using UnityEngine;

namespace Msdk
{
    public delegate void LoginDelegate(LoginRet ret);

    public delegate void ShareDelegate(ShareRet ret);

    public delegate void RelationDelegate(RelationRet ret);

    public delegate void LocateDelegate(LocationRet ret);

    /// <summary>
    /// Takes RelationRet just like RelationDelegate, so one handler method can serve both.
    /// </summary>
    public delegate void NearbyDelegate(RelationRet ret);

    public delegate void WakeupDelegate(WakeupRet ret);

    public delegate void RealNameAuthDelegate(RealNameAuthRet ret);

    public delegate void QueryQQGroupKeyDelegate(GroupRet ret);

    public delegate void JoinWXGroupDelegate(GroupRet ret);

    public delegate void QueryGroupDelegate(GroupRet ret);

    public delegate void ShowADDelegate(ADRet ret);

    public delegate void UnbindGroupDelegate(GroupRet ret);
}
