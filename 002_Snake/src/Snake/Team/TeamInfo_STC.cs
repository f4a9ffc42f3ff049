/*
 * Message describing a team: a captain id, a maximum-size byte, a list of TeamMemberInfo entries
 * and a 64-bit team id.
 */
using System.IO;
using System.Collections.Generic;

namespace Snake.Team
{
	public class TeamInfo_STC : SkyNet.Message
	{
		private static uint s_uniqueClassId = SkyNet.Message.stringHash( "Snake.Team.TeamInfo_STC" );

		public static uint uniqueClassId { get { return s_uniqueClassId; } }
		public override uint messageId { get { return s_uniqueClassId; } }
		/// <summary>
        /// 队伍队长
        /// </summary>
		public ulong captainPlayerId;
		/// <summary>
        /// 队伍最大人数
        /// </summary>
		public byte maxMemberNum;
		/// <summary>
        /// 队伍成员列表
        /// </summary>
		public List<TeamMemberInfo> memberList = new List<TeamMemberInfo>();
		/// <summary>
        /// 队伍ID
        /// </summary>
		public ulong teamId;

		/// <summary>
		/// memberList is written between maxMemberNum and teamId, so the reader must consume the
		/// whole list before it reaches teamId. maxMemberNum is a byte, so it holds at most 255.
		/// memberList starts empty and is passed by ref when read.
		/// </summary>
		public override void serialize( BinaryWriter stream )
		{
			doSerialize( stream, captainPlayerId );
			doSerialize( stream, maxMemberNum );
			doSerialize( stream, memberList );
			doSerialize( stream, teamId );
		}

		public override void deserialize( BinaryReader stream )
		{
			doDeserialize( stream, ref captainPlayerId );
			doDeserialize( stream, ref maxMemberNum );
			doDeserialize( stream, ref memberList );
			doDeserialize( stream, ref teamId );
		}

	}
}
