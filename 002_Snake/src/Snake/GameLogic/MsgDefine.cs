/*
 * Defines the game's network messages as plain data classes derived from SkyNet.Message. Each
 * class pairs public fields with a serialize method that writes them to a BinaryWriter and a
 * deserialize method that reads them back from a BinaryReader in the same sequence. Each class
 * takes its id once from SkyNet.Message.stringHash applied to a string literal of its full name,
 * and exposes that id both statically through uniqueClassId and through the overridden messageId.
 * Fields are written in the alphabetical order of their names, ignoring case, not in declaration
 * order, and deserialize must mirror that order exactly or every later field is read from the
 * wrong bytes. PlayerScore, TeamInfo and the two TeamGameOver info classes also serve as list
 * elements inside other messages.
 */
using System.IO;
using System.Collections.Generic;
using SkyNet;
using Snake.BasicTypes;

namespace Snake.GameLogic
{
	/// <summary>
	/// Carries one map size; both methods touch only mapSize, so the payload is whatever
	/// doSerialize writes for a single Vector2.
	/// </summary>
	public class MapSizeChanged_STC : SkyNet.Message {

		/// <summary>
		/// Starts as a fresh Vector2, so serialize has an instance to write even if the sender
		/// never assigns one.
		/// </summary>
		public Snake.BasicTypes.Vector2 mapSize = new Snake.BasicTypes.Vector2();

		/// <summary>
		/// Does nothing; every default comes from the field initializers above.
		/// </summary>
		public MapSizeChanged_STC () {
		}

		/// <summary>
		/// Computed once, when the class is first used. The id depends only on this literal, so
		/// renaming the class without editing the string keeps the old id, while editing the string
		/// changes the id that every peer must recognise.
		/// </summary>
		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.MapSizeChanged_STC");
		/// <summary>
		/// Static, so the id of a type can be read without an instance.
		/// </summary>
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		/// <summary>
		/// Returns the same static value as uniqueClassId, so code holding only a SkyNet.Message
		/// reference still gets the concrete type's id.
		/// </summary>
		public override uint messageId {get{return s_uniqueClassId;}}

		public override void serialize(BinaryWriter stream)
		{
			doSerialize<Snake.BasicTypes.Vector2>(stream, mapSize);
		}

		public override void deserialize(BinaryReader stream)
		{
			// mapSize is passed by ref, so the helper may assign a new instance in place of the
			// one from the field initializer.
			doDeserialize<Snake.BasicTypes.Vector2>(stream, ref mapSize);
		}
	}
	/// <summary>
	/// Single float payload; nothing here checks or converts the value, so its unit is fixed only
	/// by the code that sends and reads it.
	/// </summary>
	public class NetworkDelay : SkyNet.Message {

		public float time;

		public NetworkDelay () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.NetworkDelay");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		public override void serialize(BinaryWriter stream)
		{
			// With only one field there is no ordering to keep, but serialize and deserialize must
			// still use the same type argument, float, or the byte counts differ.
			doSerialize<float>(stream, time);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize<float>(stream, ref time);
		}
	}
	/// <summary>
	/// Pairs a user id with a list of Vector2 points; the list goes out before userId because
	/// fields are written in name order.
	/// </summary>
	public class PlayerChangeOpt_STC : SkyNet.Message {

		public ulong userId;
		public List<Snake.BasicTypes.Vector2> pointList = new List<Snake.BasicTypes.Vector2>();

		public PlayerChangeOpt_STC () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.PlayerChangeOpt_STC");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		public override void serialize(BinaryWriter stream)
		{
			// The list is handed to doSerialize whole in one call, so any count or element framing
			// is decided inside SkyNet.Message, not here.
			doSerialize<Snake.BasicTypes.Vector2>(stream, pointList);
			doSerialize<ulong>(stream, userId);
		}

		public override void deserialize(BinaryReader stream)
		{
			// Mirrors serialize: pointList first, then userId; swapping these two lines would make
			// the reader treat list bytes as the id.
			doDeserialize<Snake.BasicTypes.Vector2>(stream, ref pointList);
			doDeserialize<ulong>(stream, ref userId);
		}
	}
	/// <summary>
	/// Unlike PlayerChangeOpt_STC, this holds begin and end points plus a list of Vector3, so the
	/// two layouts differ on the wire even though both carry a userId and a point list.
	/// </summary>
	public class PlayerChange_STC : SkyNet.Message {

		public ulong userId;
		public Snake.BasicTypes.Vector2 beginPoint = new Snake.BasicTypes.Vector2();
		public Snake.BasicTypes.Vector2 endPoint = new Snake.BasicTypes.Vector2();
		public List<Snake.BasicTypes.Vector3> pointList = new List<Snake.BasicTypes.Vector3>();

		public PlayerChange_STC () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.PlayerChange_STC");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		/// <summary>
		/// Writes beginPoint, endPoint, pointList, userId, so the reader has both fixed points
		/// before it reaches the list.
		/// </summary>
		public override void serialize(BinaryWriter stream)
		{
			doSerialize<Snake.BasicTypes.Vector2>(stream, beginPoint);
			doSerialize<Snake.BasicTypes.Vector2>(stream, endPoint);
			doSerialize<Snake.BasicTypes.Vector3>(stream, pointList);
			doSerialize<ulong>(stream, userId);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize<Snake.BasicTypes.Vector2>(stream, ref beginPoint);
			doDeserialize<Snake.BasicTypes.Vector2>(stream, ref endPoint);
			doDeserialize<Snake.BasicTypes.Vector3>(stream, ref pointList);
			doDeserialize<ulong>(stream, ref userId);
		}
	}
	/// <summary>
	/// Sixteen fields mixing ids, flags, speed, names and point lists; playerId and userId are
	/// separate ulongs and nothing here ties one to the other.
	/// </summary>
	public class PlayerCreate_STC : SkyNet.Message {

		public uint bodyId;
		public byte defaultDirection;
		public ulong enemy;
		public uint haloId;
		public uint headId;
		public bool invisible;
		public float moveSpeed;
		public uint patternId;
		public ulong playerId;
		public ulong userId;
		public List<Snake.BasicTypes.Vector2> body = new List<Snake.BasicTypes.Vector2>();
		public Snake.BasicTypes.Vector2 born = new Snake.BasicTypes.Vector2();
		public Snake.BasicTypes.Vector2f head = new Snake.BasicTypes.Vector2f();
		/// <summary>
		/// Both name strings start as string.Empty rather than null, so a partly filled instance
		/// still has a value in every reference field.
		/// </summary>
		public string nickName = string.Empty;
		public List<Snake.BasicTypes.Vector3> region = new List<Snake.BasicTypes.Vector3>();
		public string tempNickName = string.Empty;

		public PlayerCreate_STC () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.PlayerCreate_STC");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		/// <summary>
		/// Order follows field names, not declarations: body is written first although it is
		/// declared after userId, and scalar ids sit between the vectors and lists.
		/// </summary>
		public override void serialize(BinaryWriter stream)
		{
			doSerialize<Snake.BasicTypes.Vector2>(stream, body);
			doSerialize<uint>(stream, bodyId);
			doSerialize<Snake.BasicTypes.Vector2>(stream, born);
			doSerialize<byte>(stream, defaultDirection);
			doSerialize<ulong>(stream, enemy);
			doSerialize<uint>(stream, haloId);
			doSerialize<Snake.BasicTypes.Vector2f>(stream, head);
			doSerialize<uint>(stream, headId);
			// The bool and float sit in the middle of the sequence, so changing either field's
			// type shifts the position of every field after it.
			doSerialize<bool>(stream, invisible);
			doSerialize<float>(stream, moveSpeed);
			doSerialize<string>(stream, nickName);
			doSerialize<uint>(stream, patternId);
			doSerialize<ulong>(stream, playerId);
			doSerialize<Snake.BasicTypes.Vector3>(stream, region);
			doSerialize<string>(stream, tempNickName);
			doSerialize<ulong>(stream, userId);
		}

		/// <summary>
		/// Must stay aligned with serialize. A new field goes at its alphabetical slot in both
		/// methods; a field named kills, for example, would sit after invisible and before
		/// moveSpeed.
		/// </summary>
		public override void deserialize(BinaryReader stream)
		{
			doDeserialize<Snake.BasicTypes.Vector2>(stream, ref body);
			doDeserialize<uint>(stream, ref bodyId);
			doDeserialize<Snake.BasicTypes.Vector2>(stream, ref born);
			doDeserialize<byte>(stream, ref defaultDirection);
			doDeserialize<ulong>(stream, ref enemy);
			doDeserialize<uint>(stream, ref haloId);
			doDeserialize<Snake.BasicTypes.Vector2f>(stream, ref head);
			doDeserialize<uint>(stream, ref headId);
			doDeserialize<bool>(stream, ref invisible);
			doDeserialize<float>(stream, ref moveSpeed);
			doDeserialize<string>(stream, ref nickName);
			doDeserialize<uint>(stream, ref patternId);
			doDeserialize<ulong>(stream, ref playerId);
			doDeserialize<Snake.BasicTypes.Vector3>(stream, ref region);
			doDeserialize<string>(stream, ref tempNickName);
			doDeserialize<ulong>(stream, ref userId);
		}
	}
	/// <summary>
	/// Describes one death; the byte fields multiKill and shutdown each have a ushort partner, and
	/// since the names sort together each pair is written back to back.
	/// </summary>
	public class PlayerDieCommand_STC : SkyNet.Message {

		public Snake.BasicTypes.Vector2 deadPoint = new Snake.BasicTypes.Vector2();
		public uint maxScore;
		public byte multiKill;
		public ushort multiKillValue;
		public ulong murderer;
		public string murdererTempNickName = string.Empty;
		public uint score;
		public byte shutdown;
		public ushort shutdownValue;
		public ulong userId;

		public PlayerDieCommand_STC () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.PlayerDieCommand_STC");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		/// <summary>
		/// Ten writes in name order: deadPoint, maxScore, multiKill, multiKillValue, murderer,
		/// murdererTempNickName, score, shutdown, shutdownValue, userId.
		/// </summary>
		public override void serialize(BinaryWriter stream)
		{
			doSerialize<Snake.BasicTypes.Vector2>(stream, deadPoint);
			doSerialize<uint>(stream, maxScore);
			doSerialize<byte>(stream, multiKill);
			doSerialize<ushort>(stream, multiKillValue);
			doSerialize<ulong>(stream, murderer);
			doSerialize<string>(stream, murdererTempNickName);
			doSerialize<uint>(stream, score);
			doSerialize<byte>(stream, shutdown);
			doSerialize<ushort>(stream, shutdownValue);
			doSerialize<ulong>(stream, userId);
		}

		/// <summary>
		/// The string murdererTempNickName is read in the middle, so whatever length the string
		/// takes on the wire decides where score and the later fields start.
		/// </summary>
		public override void deserialize(BinaryReader stream)
		{
			doDeserialize<Snake.BasicTypes.Vector2>(stream, ref deadPoint);
			doDeserialize<uint>(stream, ref maxScore);
			doDeserialize<byte>(stream, ref multiKill);
			doDeserialize<ushort>(stream, ref multiKillValue);
			doDeserialize<ulong>(stream, ref murderer);
			doDeserialize<string>(stream, ref murdererTempNickName);
			doDeserialize<uint>(stream, ref score);
			doDeserialize<byte>(stream, ref shutdown);
			doDeserialize<ushort>(stream, ref shutdownValue);
			doDeserialize<ulong>(stream, ref userId);
		}
	}
	/// <summary>
	/// Carries only a userId; the receiver tells this message from others that also carry a single
	/// userId by its hashed id alone.
	/// </summary>
	public class PlayerLegendary_STC : SkyNet.Message {

		public ulong userId;

		public PlayerLegendary_STC () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.PlayerLegendary_STC");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		public override void serialize(BinaryWriter stream)
		{
			doSerialize<ulong>(stream, userId);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize<ulong>(stream, ref userId);
		}
	}
	/// <summary>
	/// Both a message with its own id and the element type of PlayerScores_STC.scores.
	/// </summary>
	public class PlayerScore : SkyNet.Message {

		public uint bonusScore;
		public ushort gridNum;
		/// <summary>
		/// A byte, so it holds 0 to 255, while TeamGameOverPlayerInfo keeps killNumber as a ushort;
		/// an explicit cast of a larger count wraps in C#'s default unchecked context, so 300
		/// becomes 44.
		/// </summary>
		public byte killNumber;
		public uint score;
		public ulong userId;

		public PlayerScore () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.PlayerScore");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		public override void serialize(BinaryWriter stream)
		{
			// Writes bonusScore, gridNum, killNumber, score, userId; bonusScore and score are
			// separate uint fields written at different positions.
			doSerialize<uint>(stream, bonusScore);
			doSerialize<ushort>(stream, gridNum);
			doSerialize<byte>(stream, killNumber);
			doSerialize<uint>(stream, score);
			doSerialize<ulong>(stream, userId);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize<uint>(stream, ref bonusScore);
			doDeserialize<ushort>(stream, ref gridNum);
			doDeserialize<byte>(stream, ref killNumber);
			doDeserialize<uint>(stream, ref score);
			doDeserialize<ulong>(stream, ref userId);
		}
	}
	/// <summary>
	/// Wraps a list of PlayerScore entries; the type argument picks PlayerScore as the element type
	/// for the list helper.
	/// </summary>
	public class PlayerScores_STC : SkyNet.Message {

		public List<PlayerScore> scores = new List<PlayerScore>();

		public PlayerScores_STC () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.PlayerScores_STC");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		public override void serialize(BinaryWriter stream)
		{
			doSerialize<PlayerScore>(stream, scores);
		}

		public override void deserialize(BinaryReader stream)
		{
			// scores is passed by ref, so the helper may replace the list built by the initializer
			// rather than adding to it.
			doDeserialize<PlayerScore>(stream, ref scores);
		}
	}
	/// <summary>
	/// Payload is a single ulong, groupId.
	/// </summary>
	public class RestartGame_CTS : SkyNet.Message {

		public ulong groupId;

		public RestartGame_CTS () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.RestartGame_CTS");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		public override void serialize(BinaryWriter stream)
		{
			doSerialize<ulong>(stream, groupId);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize<ulong>(stream, ref groupId);
		}
	}
	/// <summary>
	/// A single byte, code; no meaning for its values is defined here.
	/// </summary>
	public class RestartGame_STC : SkyNet.Message {

		public byte code;

		public RestartGame_STC () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.RestartGame_STC");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		public override void serialize(BinaryWriter stream)
		{
			doSerialize<byte>(stream, code);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize<byte>(stream, ref code);
		}
	}
	/// <summary>
	/// begin is written before groupId and skillId; SpeedChanged_STC starts with begin for the same
	/// reason, since that name sorts first in both.
	/// </summary>
	public class SkillCommand_CTS : SkyNet.Message {

		public bool begin;
		public ulong groupId;
		public uint skillId;

		public SkillCommand_CTS () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.SkillCommand_CTS");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		public override void serialize(BinaryWriter stream)
		{
			doSerialize<bool>(stream, begin);
			doSerialize<ulong>(stream, groupId);
			doSerialize<uint>(stream, skillId);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize<bool>(stream, ref begin);
			doDeserialize<ulong>(stream, ref groupId);
			doDeserialize<uint>(stream, ref skillId);
		}
	}
	public class SpeedChanged_STC : SkyNet.Message {

		public bool begin;
		/// <summary>
		/// moveSpeed is a float here, as in the two create messages, so a speed change is sent with
		/// the same type as the initial speed.
		/// </summary>
		public float moveSpeed;
		public ulong userId;

		public SpeedChanged_STC () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.SpeedChanged_STC");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		public override void serialize(BinaryWriter stream)
		{
			doSerialize<bool>(stream, begin);
			doSerialize<float>(stream, moveSpeed);
			doSerialize<ulong>(stream, userId);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize<bool>(stream, ref begin);
			doDeserialize<float>(stream, ref moveSpeed);
			doDeserialize<ulong>(stream, ref userId);
		}
	}
	/// <summary>
	/// Holds only gameMode, while StartGame_STC carries gameMode with groupId, mapSize and time;
	/// both declare gameMode as uint.
	/// </summary>
	public class StartGame_CTS : SkyNet.Message {

		public uint gameMode;

		public StartGame_CTS () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.StartGame_CTS");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		public override void serialize(BinaryWriter stream)
		{
			doSerialize<uint>(stream, gameMode);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize<uint>(stream, ref gameMode);
		}
	}
	public class StartGame_STC : SkyNet.Message {

		public uint gameMode;
		public ulong groupId;
		public uint time;
		public Snake.BasicTypes.Vector2 mapSize = new Snake.BasicTypes.Vector2();

		public StartGame_STC () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.StartGame_STC");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		/// <summary>
		/// mapSize goes out between groupId and time because of name order, so a reader cannot
		/// assume all the scalars come first.
		/// </summary>
		public override void serialize(BinaryWriter stream)
		{
			doSerialize<uint>(stream, gameMode);
			doSerialize<ulong>(stream, groupId);
			doSerialize<Snake.BasicTypes.Vector2>(stream, mapSize);
			doSerialize<uint>(stream, time);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize<uint>(stream, ref gameMode);
			doDeserialize<ulong>(stream, ref groupId);
			doDeserialize<Snake.BasicTypes.Vector2>(stream, ref mapSize);
			doDeserialize<uint>(stream, ref time);
		}
	}
	/// <summary>
	/// A single uint, energyValue, with no user id, unlike most of the per-player messages here.
	/// </summary>
	public class SyncEnergy_STC : SkyNet.Message {

		public uint energyValue;

		public SyncEnergy_STC () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.SyncEnergy_STC");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		public override void serialize(BinaryWriter stream)
		{
			doSerialize<uint>(stream, energyValue);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize<uint>(stream, ref energyValue);
		}
	}
	/// <summary>
	/// Shares cmdtype and cmdPosition with TeamCmd_STC; because userId sorts last, the TeamCmd_STC
	/// layout is this layout followed by a ulong.
	/// </summary>
	public class TeamCmd_CTS : SkyNet.Message {

		public byte cmdtype;
		public Snake.BasicTypes.Vector2f cmdPosition = new Snake.BasicTypes.Vector2f();

		public TeamCmd_CTS () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.TeamCmd_CTS");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		public override void serialize(BinaryWriter stream)
		{
			// cmdPosition goes before cmdtype because, ignoring case, the fifth letter p sorts
			// ahead of t.
			doSerialize<Snake.BasicTypes.Vector2f>(stream, cmdPosition);
			doSerialize<byte>(stream, cmdtype);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize<Snake.BasicTypes.Vector2f>(stream, ref cmdPosition);
			doDeserialize<byte>(stream, ref cmdtype);
		}
	}
	public class TeamCmd_STC : SkyNet.Message {

		public byte cmdtype;
		public ulong userId;
		public Snake.BasicTypes.Vector2f cmdPosition = new Snake.BasicTypes.Vector2f();

		public TeamCmd_STC () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.TeamCmd_STC");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		public override void serialize(BinaryWriter stream)
		{
			doSerialize<Snake.BasicTypes.Vector2f>(stream, cmdPosition);
			doSerialize<byte>(stream, cmdtype);
			doSerialize<ulong>(stream, userId);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize<Snake.BasicTypes.Vector2f>(stream, ref cmdPosition);
			doDeserialize<byte>(stream, ref cmdtype);
			// userId is read last, after the fields shared with TeamCmd_CTS, in step with
			// serialize.
			doDeserialize<ulong>(stream, ref userId);
		}
	}
	/// <summary>
	/// One player's end-of-game record and the element type of TeamGameOverTeamInfo.playerInfos;
	/// its four counters are ushort, each holding 0 to 65535.
	/// </summary>
	public class TeamGameOverPlayerInfo : SkyNet.Message {

		public uint avatarType;
		public string avatarUrl = string.Empty;
		public ushort contribution;
		public ushort deadNumber;
		public ushort gridNum;
		public ushort killNumber;
		public ulong playerId;
		public byte sex;
		public string tempNickName = string.Empty;
		public ulong userId;

		public TeamGameOverPlayerInfo () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.TeamGameOverPlayerInfo");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		public override void serialize(BinaryWriter stream)
		{
			doSerialize<uint>(stream, avatarType);
			// The string avatarUrl comes right after the fixed-size avatarType, so every field
			// after it depends on the string being read back in full.
			doSerialize<string>(stream, avatarUrl);
			doSerialize<ushort>(stream, contribution);
			doSerialize<ushort>(stream, deadNumber);
			doSerialize<ushort>(stream, gridNum);
			doSerialize<ushort>(stream, killNumber);
			doSerialize<ulong>(stream, playerId);
			doSerialize<byte>(stream, sex);
			doSerialize<string>(stream, tempNickName);
			doSerialize<ulong>(stream, userId);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize<uint>(stream, ref avatarType);
			doDeserialize<string>(stream, ref avatarUrl);
			doDeserialize<ushort>(stream, ref contribution);
			doDeserialize<ushort>(stream, ref deadNumber);
			doDeserialize<ushort>(stream, ref gridNum);
			doDeserialize<ushort>(stream, ref killNumber);
			doDeserialize<ulong>(stream, ref playerId);
			doDeserialize<byte>(stream, ref sex);
			doDeserialize<string>(stream, ref tempNickName);
			doDeserialize<ulong>(stream, ref userId);
		}
	}
	/// <summary>
	/// Holds a list of TeamGameOverPlayerInfo with rank and teamId, and is itself the element type
	/// of TeamGameOver_STC.infos, which gives two levels of nested lists.
	/// </summary>
	public class TeamGameOverTeamInfo : SkyNet.Message {

		public List<TeamGameOverPlayerInfo> playerInfos = new List<TeamGameOverPlayerInfo>();
		public byte rank;
		public byte teamId;

		public TeamGameOverTeamInfo () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.TeamGameOverTeamInfo");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		public override void serialize(BinaryWriter stream)
		{
			// The player list goes first because playerInfos sorts before rank and teamId.
			doSerialize<TeamGameOverPlayerInfo>(stream, playerInfos);
			doSerialize<byte>(stream, rank);
			doSerialize<byte>(stream, teamId);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize<TeamGameOverPlayerInfo>(stream, ref playerInfos);
			doDeserialize<byte>(stream, ref rank);
			doDeserialize<byte>(stream, ref teamId);
		}
	}
	/// <summary>
	/// Game summary holding the per-team list plus four uint counters.
	/// </summary>
	public class TeamGameOver_STC : SkyNet.Message {

		public List<TeamGameOverTeamInfo> infos = new List<TeamGameOverTeamInfo>();
		public uint godlyNum;
		public uint motikillNum;
		public uint occurkillNum;
		public uint pentaKillNum;

		public TeamGameOver_STC () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.TeamGameOver_STC");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		public override void serialize(BinaryWriter stream)
		{
			doSerialize<uint>(stream, godlyNum);
			// infos is written second, between godlyNum and motikillNum, so the nested list sits
			// among the counters rather than at either end.
			doSerialize<TeamGameOverTeamInfo>(stream, infos);
			doSerialize<uint>(stream, motikillNum);
			doSerialize<uint>(stream, occurkillNum);
			doSerialize<uint>(stream, pentaKillNum);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize<uint>(stream, ref godlyNum);
			doDeserialize<TeamGameOverTeamInfo>(stream, ref infos);
			doDeserialize<uint>(stream, ref motikillNum);
			doDeserialize<uint>(stream, ref occurkillNum);
			doDeserialize<uint>(stream, ref pentaKillNum);
		}
	}
	/// <summary>
	/// Per-team summary and element type of TeamInfoList_STC.infoList; teamMemberCount is a byte,
	/// so the count it can carry stops at 255.
	/// </summary>
	public class TeamInfo : SkyNet.Message {

		public ulong mostKillUserId;
		public uint safeLength;
		public Snake.BasicTypes.Vector2 safePoint = new Snake.BasicTypes.Vector2();
		public uint score;
		public byte teamId;
		public byte teamMemberCount;

		public TeamInfo () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.TeamInfo");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		public override void serialize(BinaryWriter stream)
		{
			// Order: mostKillUserId, safeLength, safePoint, score, teamId, teamMemberCount;
			// safeLength precedes safePoint because L sorts before P.
			doSerialize<ulong>(stream, mostKillUserId);
			doSerialize<uint>(stream, safeLength);
			doSerialize<Snake.BasicTypes.Vector2>(stream, safePoint);
			doSerialize<uint>(stream, score);
			doSerialize<byte>(stream, teamId);
			doSerialize<byte>(stream, teamMemberCount);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize<ulong>(stream, ref mostKillUserId);
			doDeserialize<uint>(stream, ref safeLength);
			doDeserialize<Snake.BasicTypes.Vector2>(stream, ref safePoint);
			doDeserialize<uint>(stream, ref score);
			doDeserialize<byte>(stream, ref teamId);
			doDeserialize<byte>(stream, ref teamMemberCount);
		}
	}
	/// <summary>
	/// Wraps a list of TeamInfo, one entry per team, written and read with a single list call each.
	/// </summary>
	public class TeamInfoList_STC : SkyNet.Message {

		public List<TeamInfo> infoList = new List<TeamInfo>();

		public TeamInfoList_STC () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.TeamInfoList_STC");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		public override void serialize(BinaryWriter stream)
		{
			doSerialize<TeamInfo>(stream, infoList);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize<TeamInfo>(stream, ref infoList);
		}
	}
	/// <summary>
	/// The fields of PlayerCreate_STC minus region, plus teamId; teamId sorts between playerId and
	/// tempNickName, so the two layouts match through playerId and then differ.
	/// </summary>
	public class TeamPlayerCreate_STC : SkyNet.Message {

		public uint bodyId;
		public byte defaultDirection;
		public ulong enemy;
		public uint haloId;
		public uint headId;
		public bool invisible;
		public float moveSpeed;
		public uint patternId;
		public ulong playerId;
		public byte teamId;
		public ulong userId;
		public List<Snake.BasicTypes.Vector2> body = new List<Snake.BasicTypes.Vector2>();
		public Snake.BasicTypes.Vector2 born = new Snake.BasicTypes.Vector2();
		public Snake.BasicTypes.Vector2f head = new Snake.BasicTypes.Vector2f();
		public string nickName = string.Empty;
		public string tempNickName = string.Empty;

		public TeamPlayerCreate_STC () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.TeamPlayerCreate_STC");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		public override void serialize(BinaryWriter stream)
		{
			doSerialize<Snake.BasicTypes.Vector2>(stream, body);
			doSerialize<uint>(stream, bodyId);
			doSerialize<Snake.BasicTypes.Vector2>(stream, born);
			doSerialize<byte>(stream, defaultDirection);
			doSerialize<ulong>(stream, enemy);
			doSerialize<uint>(stream, haloId);
			doSerialize<Snake.BasicTypes.Vector2f>(stream, head);
			doSerialize<uint>(stream, headId);
			doSerialize<bool>(stream, invisible);
			doSerialize<float>(stream, moveSpeed);
			doSerialize<string>(stream, nickName);
			doSerialize<uint>(stream, patternId);
			doSerialize<ulong>(stream, playerId);
			// teamId is written after playerId, where PlayerCreate_STC writes its region list, so
			// one class's deserialize cannot read the other's bytes.
			doSerialize<byte>(stream, teamId);
			doSerialize<string>(stream, tempNickName);
			doSerialize<ulong>(stream, userId);
		}

		public override void deserialize(BinaryReader stream)
		{
			doDeserialize<Snake.BasicTypes.Vector2>(stream, ref body);
			doDeserialize<uint>(stream, ref bodyId);
			doDeserialize<Snake.BasicTypes.Vector2>(stream, ref born);
			doDeserialize<byte>(stream, ref defaultDirection);
			doDeserialize<ulong>(stream, ref enemy);
			doDeserialize<uint>(stream, ref haloId);
			doDeserialize<Snake.BasicTypes.Vector2f>(stream, ref head);
			doDeserialize<uint>(stream, ref headId);
			doDeserialize<bool>(stream, ref invisible);
			doDeserialize<float>(stream, ref moveSpeed);
			doDeserialize<string>(stream, ref nickName);
			doDeserialize<uint>(stream, ref patternId);
			doDeserialize<ulong>(stream, ref playerId);
			doDeserialize<byte>(stream, ref teamId);
			doDeserialize<string>(stream, ref tempNickName);
			doDeserialize<ulong>(stream, ref userId);
		}
	}
	/// <summary>
	/// Carries two user ids, each with its own points: endPoint with endUserId and removeBody with
	/// removeUserId, plus the team's region list and teamId.
	/// </summary>
	public class TeamRegionCreate_STC : SkyNet.Message {

		public ulong endUserId;
		public ulong removeUserId;
		public byte teamId;
		public Snake.BasicTypes.Vector2 endPoint = new Snake.BasicTypes.Vector2();
		public List<Snake.BasicTypes.Vector3> region = new List<Snake.BasicTypes.Vector3>();
		public List<Snake.BasicTypes.Vector2> removeBody = new List<Snake.BasicTypes.Vector2>();

		public TeamRegionCreate_STC () {
		}

		static uint s_uniqueClassId = SkyNet.Message.stringHash("Snake.GameLogic.TeamRegionCreate_STC");
		public static uint uniqueClassId {get {return s_uniqueClassId;}}

		public override uint messageId {get{return s_uniqueClassId;}}

		/// <summary>
		/// Order: endPoint, endUserId, region, removeBody, removeUserId, teamId; region sorts
		/// before removeBody because g comes before m.
		/// </summary>
		public override void serialize(BinaryWriter stream)
		{
			doSerialize<Snake.BasicTypes.Vector2>(stream, endPoint);
			doSerialize<ulong>(stream, endUserId);
			doSerialize<Snake.BasicTypes.Vector3>(stream, region);
			doSerialize<Snake.BasicTypes.Vector2>(stream, removeBody);
			doSerialize<ulong>(stream, removeUserId);
			doSerialize<byte>(stream, teamId);
		}

		public override void deserialize(BinaryReader stream)
		{
			// endPoint and removeBody share the Vector2 type argument but reach different
			// doDeserialize overloads: a ref to a List cannot bind to a ref Vector2, so the
			// field's declared type picks the single-value or the list version.
			doDeserialize<Snake.BasicTypes.Vector2>(stream, ref endPoint);
			doDeserialize<ulong>(stream, ref endUserId);
			doDeserialize<Snake.BasicTypes.Vector3>(stream, ref region);
			doDeserialize<Snake.BasicTypes.Vector2>(stream, ref removeBody);
			doDeserialize<ulong>(stream, ref removeUserId);
			doDeserialize<byte>(stream, ref teamId);
		}
	}
}
