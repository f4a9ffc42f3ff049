/*
 * Game server stand-in: a match (free battle or team battle), kept in World.matches by group id.
 * It is plain: snakes move on a grid of cells at a fixed speed; the server tracks each head, echoes
 * each turn at the head's cell, leaves a trail outside the snake's own region, captures what a
 * trail closes when the head comes home, kills a snake whose trail is crossed (or that runs into
 * the wall or its own trail), and ends the round when its time is up. World ticks its matches on a
 * timer of its own, under the World lock as the handlers run.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Snake.BasicTypes;
using Snake.GameData;
using Snake.GameLogic;
using Snake.TreasureChests;

namespace GameServer
{
    /// <summary>
    /// One player in a match: its snake and its counts.
    /// </summary>
    public class MatchPlayer
    {
        public Player player;
        /// <summary>
        /// The connection it joined on; once the player has another (or none) it has left.
        /// </summary>
        public Session session;
        /// <summary>
        /// The id of that connection: the client knows its own snake by it (its playerId is the player's).
        /// </summary>
        public ulong userId;
        public string nickName = string.Empty;
        public byte teamId;
        public bool ready;
        public bool alive;
        /// <summary>
        /// Head position in cells; the head's cell is (cellX, cellY).
        /// </summary>
        public float x;
        public float y;
        public int cellX;
        public int cellY;
        /// <summary>
        /// CmdControl on the client: 1 up (+y), 2 down, 3 left (-x), 4 right.
        /// </summary>
        public byte direction;
        public readonly List<Vector2> trail = new List<Vector2>();
        public bool speedUp;
        public float energy = Match.kMaxEnergy;
        public float invisibleLeft;
        public uint kills;
        public uint deaths;
        public uint bonus;
        public uint maxScore;
        /// <summary>
        /// Cells its captures took; whether it made the round's first kill; its kills of the snake
        /// that had killed it last.
        /// </summary>
        public uint taken;
        public bool firstKill;
        public uint revenges;
        /// <summary>
        /// Who killed it last (PlayerCreate_STC.enemy).
        /// </summary>
        public ulong enemy;

        public float Speed
        {
            get { return speedUp ? Match.kSpeedUpSpeed : Match.kSpeed; }
        }
    }

    public partial class Match
    {
        // GameMode on the client.
        public const uint kFreeMode = 0;
        public const uint kTeamMode = 1;
        // Cells a second.
        public const float kSpeed = 6f;
        public const float kSpeedUpSpeed = 12f;
        // Energy, in the client's units: full is 60000; speeding up spends 10000 a second, 1000 a
        // second comes back.
        public const float kMaxEnergy = 60000f;
        public const float kEnergyUse = 10000f;
        public const float kEnergyGain = 1000f;
        public const float kInvisibleSeconds = 5f;
        public const uint kKillScore = 50;
        // Grade points (RankDataChange_STC) of a first kill, of a revenge (up to 3 count) and of each
        // win of a streak after its first (up to 4 count); a hundred of them make a star.
        public const uint kFirstKillPoints = 20;
        public const uint kRevengePoints = 10;
        public const uint kWinStreakPoints = 10;
        public const int kTeamCount = 3;
        public const int kTeamBaseSize = 6;

        public readonly ulong groupId;
        public readonly uint gameMode;
        public readonly int sizeX;
        public readonly int sizeY;
        public readonly float roundSeconds;
        public float elapsed;
        public bool over;
        public readonly Dictionary<ulong, MatchPlayer> players = new Dictionary<ulong, MatchPlayer>();

        private readonly World m_world;
        // Who owns each cell: the userId in a free battle, teamId + 1 in a team battle; 0 for none.
        private readonly ulong[,] m_owner;
        // Whose trail is on each cell, 0 for none.
        private readonly ulong[,] m_trail;
        private readonly Random m_random = new Random();
        private bool m_anyKill;

        public Match(World world, ulong groupId, uint gameMode, int size, float roundSeconds)
        {
            m_world = world;
            this.groupId = groupId;
            this.gameMode = gameMode;
            sizeX = size;
            sizeY = size;
            this.roundSeconds = roundSeconds;
            m_owner = new ulong[sizeX, sizeY];
            m_trail = new ulong[sizeX, sizeY];
            if (gameMode == kTeamMode)
            {
                for (int t = 0; t < kTeamCount; t++)
                {
                    Vector2 corner = TeamBase(t);
                    for (int i = 0; i < kTeamBaseSize; i++)
                    {
                        for (int j = 0; j < kTeamBaseSize; j++)
                        {
                            m_owner[corner.x + i, corner.y + j] = (ulong)t + 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The time left of the round, in milliseconds (StartGame_STC.time).
        /// </summary>
        public uint TimeLeft
        {
            get { return (uint)Math.Max(0f, (roundSeconds - elapsed) * 1000f); }
        }

        /// <summary>
        /// The player joins; one that joins a player in it (JoinGame_CTS) comes to help it or to
        /// fight it.
        /// </summary>
        public MatchPlayer Join(Player player, Player joined = null, bool help = false)
        {
            MatchPlayer mp = new MatchPlayer { player = player, session = player.session, userId = player.session.sessionId };
            if (gameMode == kTeamMode)
            {
                // The side of a member of its team (HandlersTeam.cs) already here or of the player
                // it helps, else the side with the fewest players but the one of the player it fights.
                int[] count = new int[kTeamCount];
                MatchPlayer mate = null;
                MatchPlayer foe = null;
                foreach (MatchPlayer other in players.Values)
                {
                    count[other.teamId]++;
                    if ((player.team != null && other.player.team == player.team) || (other.player == joined && help))
                    {
                        mate = other;
                    }
                    foe = other.player == joined && !help ? other : foe;
                }
                if (foe != null)
                {
                    count[foe.teamId] = int.MaxValue;
                }
                for (int t = 1; t < kTeamCount; t++)
                {
                    if (count[t] < count[mp.teamId])
                    {
                        mp.teamId = (byte)t;
                    }
                }
                if (mate != null)
                {
                    mp.teamId = mate.teamId;
                }
            }
            players[mp.userId] = mp;
            return mp;
        }

        /// <summary>
        /// GameReady_CTS: the client shows the match; it gets what is on the map, then its snake.
        /// </summary>
        public void Ready(MatchPlayer mp, string nickName)
        {
            mp.ready = true;
            mp.nickName = string.IsNullOrEmpty(nickName) ? mp.player.data.nickName : nickName;
            if (gameMode == kTeamMode)
            {
                mp.session.Send(TeamInfos(), groupId);
                for (int t = 0; t < kTeamCount; t++)
                {
                    TeamRegionCreate_STC region = new TeamRegionCreate_STC { teamId = (byte)t };
                    region.region = Runs(CellsOf((ulong)t + 1));
                    mp.session.Send(region, groupId);
                }
            }
            SendSnakes(mp.session);
            Spawn(mp);
            if (gameMode == kTeamMode)
            {
                Broadcast(new UpdateTeamMemberCount_STC { teamId = mp.teamId, teamMemberCount = (byte)TeamMembers(mp.teamId) });
            }
        }

        public void Turn(MatchPlayer mp, byte direction)
        {
            if (!mp.alive || direction < 1 || direction > 4 || direction == mp.direction || direction == Opposite(mp.direction))
            {
                return;
            }
            mp.direction = direction;
            mp.x = mp.cellX + 0.5f;
            mp.y = mp.cellY + 0.5f;
            Broadcast(new DirectionCommand_STC { commandPos = Cell(mp.cellX, mp.cellY), direction = direction, userId = mp.userId });
        }

        public void Skill(MatchPlayer mp, uint skillId, bool begin)
        {
            if (!mp.alive)
            {
                return;
            }
            if (skillId == World.kSkillSpeedUp)
            {
                SetSpeedUp(mp, begin && mp.energy > 0);
            }
            else if (skillId == World.kSkillInvisible && begin)
            {
                mp.invisibleLeft = kInvisibleSeconds;
                Broadcast(new Invisible_STC { invisible = true, userId = mp.userId });
            }
        }

        /// <summary>
        /// RestartGame_CTS: a dead snake is born again.
        /// </summary>
        public void Revive(MatchPlayer mp)
        {
            if (mp.alive || !mp.ready)
            {
                return;
            }
            Spawn(mp);
            mp.session.Send(new RestartGame_STC { code = 0 }, groupId);
        }

        /// <summary>
        /// ExitGame_CTS or a closed connection: everyone is told, the leaver too; its snake goes.
        /// </summary>
        public void Leave(MatchPlayer mp)
        {
            Broadcast(new ExitGame_STC { groupId = groupId, userId = mp.userId });
            ClearSnake(mp);
            players.Remove(mp.userId);
            if (gameMode == kTeamMode)
            {
                Broadcast(new UpdateTeamMemberCount_STC { teamId = mp.teamId, teamMemberCount = (byte)TeamMembers(mp.teamId) });
            }
            SendScores();
            if (players.Count == 0)
            {
                over = true;
            }
        }

        public void TeamCmd(MatchPlayer mp, TeamCmd_CTS msg)
        {
            TeamCmd_STC cmd = new TeamCmd_STC { cmdtype = msg.cmdtype, cmdPosition = msg.cmdPosition, userId = mp.userId };
            foreach (MatchPlayer other in players.Values)
            {
                if (other.ready && other.teamId == mp.teamId)
                {
                    other.session.Send(cmd, groupId);
                }
            }
        }

        public void Tick(float dt)
        {
            foreach (MatchPlayer mp in new List<MatchPlayer>(players.Values))
            {
                if (mp.player.session != mp.session && mp.player.leftMatch != this)
                {
                    Leave(mp);
                }
            }
            elapsed += dt;
            foreach (MatchPlayer mp in new List<MatchPlayer>(players.Values))
            {
                if (!mp.alive)
                {
                    continue;
                }
                if (mp.speedUp)
                {
                    mp.energy = Math.Max(0f, mp.energy - kEnergyUse * dt);
                    if (mp.energy <= 0f)
                    {
                        SetSpeedUp(mp, false);
                    }
                }
                else
                {
                    mp.energy = Math.Min(kMaxEnergy, mp.energy + kEnergyGain * dt);
                }
                if (mp.invisibleLeft > 0f)
                {
                    mp.invisibleLeft -= dt;
                    if (mp.invisibleLeft <= 0f)
                    {
                        Broadcast(new Invisible_STC { invisible = false, userId = mp.userId });
                    }
                }
                Move(mp, mp.Speed * dt);
            }
            if (elapsed >= roundSeconds && !over)
            {
                End();
            }
        }

        private void Move(MatchPlayer mp, float step)
        {
            int dx = mp.direction == 4 ? 1 : mp.direction == 3 ? -1 : 0;
            int dy = mp.direction == 1 ? 1 : mp.direction == 2 ? -1 : 0;
            float nx = mp.x + dx * step;
            float ny = mp.y + dy * step;
            int cx = (int)Math.Floor(nx);
            int cy = (int)Math.Floor(ny);
            while (mp.alive && (mp.cellX != cx || mp.cellY != cy))
            {
                Enter(mp, mp.cellX + Math.Sign(cx - mp.cellX), mp.cellY + Math.Sign(cy - mp.cellY));
            }
            if (mp.alive)
            {
                mp.x = nx;
                mp.y = ny;
            }
        }

        /// <summary>
        /// The head goes from its cell into the next one.
        /// </summary>
        private void Enter(MatchPlayer mp, int cx, int cy)
        {
            if (cx < 0 || cy < 0 || cx >= sizeX || cy >= sizeY)
            {
                Die(mp, null);
                return;
            }
            ulong home = Home(mp);
            if (m_owner[mp.cellX, mp.cellY] != home && m_trail[mp.cellX, mp.cellY] == 0)
            {
                m_trail[mp.cellX, mp.cellY] = mp.userId;
                mp.trail.Add(Cell(mp.cellX, mp.cellY));
            }
            mp.cellX = cx;
            mp.cellY = cy;
            ulong crossed = m_trail[cx, cy];
            if (crossed == mp.userId)
            {
                Die(mp, null);
                return;
            }
            MatchPlayer victim;
            if (crossed != 0 && players.TryGetValue(crossed, out victim) && (gameMode != kTeamMode || victim.teamId != mp.teamId))
            {
                Die(victim, mp);
            }
            if (m_owner[cx, cy] == home && mp.trail.Count > 0)
            {
                Capture(mp);
            }
        }

        /// <summary>
        /// The head is home again: the trail and what it closes with the region become the region.
        /// </summary>
        private void Capture(MatchPlayer mp)
        {
            ulong home = Home(mp);
            bool[,] outside = new bool[sizeX, sizeY];
            Queue<int> open = new Queue<int>();
            for (int i = 0; i < sizeX; i++)
            {
                for (int j = 0; j < sizeY; j++)
                {
                    if ((i == 0 || j == 0 || i == sizeX - 1 || j == sizeY - 1) && !IsWall(i, j, home, mp.userId))
                    {
                        outside[i, j] = true;
                        open.Enqueue(i * sizeY + j);
                    }
                }
            }
            while (open.Count > 0)
            {
                int c = open.Dequeue();
                int ci = c / sizeY;
                int cj = c % sizeY;
                int[] ni = { ci - 1, ci + 1, ci, ci };
                int[] nj = { cj, cj, cj - 1, cj + 1 };
                for (int k = 0; k < 4; k++)
                {
                    if (ni[k] >= 0 && nj[k] >= 0 && ni[k] < sizeX && nj[k] < sizeY && !outside[ni[k], nj[k]] && !IsWall(ni[k], nj[k], home, mp.userId))
                    {
                        outside[ni[k], nj[k]] = true;
                        open.Enqueue(ni[k] * sizeY + nj[k]);
                    }
                }
            }
            List<Vector2> gained = new List<Vector2>();
            for (int i = 0; i < sizeX; i++)
            {
                for (int j = 0; j < sizeY; j++)
                {
                    if (!outside[i, j] && m_owner[i, j] != home)
                    {
                        m_owner[i, j] = home;
                        gained.Add(Cell(i, j));
                    }
                }
            }
            List<Vector2> trail = new List<Vector2>(mp.trail);
            foreach (Vector2 c in trail)
            {
                m_trail[c.x, c.y] = 0;
            }
            mp.trail.Clear();
            mp.taken += (uint)gained.Count;
            if (gameMode == kTeamMode)
            {
                TeamRegionCreate_STC region = new TeamRegionCreate_STC { teamId = mp.teamId, removeUserId = mp.userId, endUserId = mp.userId };
                region.region = Runs(gained);
                region.removeBody = trail;
                region.endPoint = Cell(mp.cellX, mp.cellY);
                Broadcast(region);
                Broadcast(new UpdateTeamScore_STC { teamId = mp.teamId, score = (uint)CellsOf(home).Count });
            }
            else
            {
                PlayerChange_STC change = new PlayerChange_STC { userId = mp.userId, beginPoint = trail[0], endPoint = Cell(mp.cellX, mp.cellY) };
                change.pointList = Runs(gained);
                Broadcast(change);
            }
            SendScores();
        }

        private bool IsWall(int i, int j, ulong home, ulong userId)
        {
            return m_owner[i, j] == home || m_trail[i, j] == userId;
        }

        private void Die(MatchPlayer mp, MatchPlayer murderer)
        {
            uint score = Score(mp);
            mp.alive = false;
            mp.deaths++;
            mp.speedUp = false;
            mp.invisibleLeft = 0f;
            mp.enemy = murderer != null ? murderer.userId : 0;
            PlayerDieCommand_STC die = new PlayerDieCommand_STC();
            die.userId = mp.userId;
            // the head lies where the snake died, on the map
            mp.cellX = Math.Min(Math.Max(mp.cellX, 0), sizeX - 1);
            mp.cellY = Math.Min(Math.Max(mp.cellY, 0), sizeY - 1);
            die.deadPoint = Cell(mp.cellX, mp.cellY);
            die.score = score;
            die.maxScore = mp.maxScore;
            if (murderer != null)
            {
                die.murderer = murderer.userId;
                die.murdererTempNickName = murderer.nickName;
            }
            ClearSnake(mp);
            Broadcast(die);
            if (murderer != null)
            {
                murderer.kills++;
                murderer.bonus += kKillScore;
                if (!m_anyKill)
                {
                    murderer.firstKill = m_anyKill = true;
                }
                if (murderer.enemy == mp.userId)
                {
                    murderer.revenges++;
                }
                m_world.RecordBeat(murderer.player, mp.player);
                // AwardScore_STC type 0: a kill.
                murderer.session.Send(new AwardScore_STC { score = kKillScore, type = 0 }, groupId);
            }
            SendScores();
        }

        /// <summary>
        /// Takes the snake's trail, and in a free battle its region, off the map.
        /// </summary>
        private void ClearSnake(MatchPlayer mp)
        {
            foreach (Vector2 c in mp.trail)
            {
                m_trail[c.x, c.y] = 0;
            }
            mp.trail.Clear();
            if (gameMode == kFreeMode)
            {
                foreach (Vector2 c in CellsOf(mp.userId))
                {
                    m_owner[c.x, c.y] = 0;
                }
            }
        }

        private void Spawn(MatchPlayer mp)
        {
            int cx;
            int cy;
            if (gameMode == kTeamMode)
            {
                Vector2 corner = TeamBase(mp.teamId);
                cx = corner.x + kTeamBaseSize / 2;
                cy = corner.y + kTeamBaseSize / 2;
            }
            else
            {
                // A free 3x3 square away from the walls.
                int tries = 0;
                do
                {
                    cx = m_random.Next(4, sizeX - 4);
                    cy = m_random.Next(4, sizeY - 4);
                }
                while (!IsFree(cx, cy) && ++tries < 1000);
                for (int i = -1; i <= 1; i++)
                {
                    for (int j = -1; j <= 1; j++)
                    {
                        m_owner[cx + i, cy + j] = mp.userId;
                    }
                }
            }
            mp.alive = true;
            mp.cellX = cx;
            mp.cellY = cy;
            mp.x = cx + 0.5f;
            mp.y = cy + 0.5f;
            mp.direction = (byte)m_random.Next(1, 5);
            mp.speedUp = false;
            mp.energy = kMaxEnergy;
            mp.bonus = 0;
            mp.kills = 0;
            foreach (MatchPlayer other in players.Values)
            {
                if (other.ready)
                {
                    SendCreate(mp, other.session);
                }
            }
            mp.session.Send(new SyncEnergy_STC { energyValue = (uint)mp.energy }, groupId);
            SendScores();
        }

        private bool IsFree(int cx, int cy)
        {
            for (int i = -1; i <= 1; i++)
            {
                for (int j = -1; j <= 1; j++)
                {
                    if (m_owner[cx + i, cy + j] != 0 || m_trail[cx + i, cy + j] != 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Tells a joining player or watcher of every snake in the match but its own; a dead one as born and died
        /// where it lies, so each score it is sent names its player.
        /// </summary>
        private void SendSnakes(Session to)
        {
            foreach (MatchPlayer mp in players.Values)
            {
                if (mp.ready && mp.session != to)
                {
                    SendCreate(mp, to);
                    if (!mp.alive)
                    {
                        to.Send(new PlayerDieCommand_STC { userId = mp.userId, deadPoint = Cell(mp.cellX, mp.cellY), maxScore = mp.maxScore }, groupId);
                    }
                }
            }
        }

        private void SendCreate(MatchPlayer mp, Session to)
        {
            UserData_STC data = mp.player.data;
            if (gameMode == kTeamMode)
            {
                TeamPlayerCreate_STC create = new TeamPlayerCreate_STC();
                create.userId = mp.userId;
                create.playerId = mp.player.userId;
                create.teamId = mp.teamId;
                create.nickName = data.nickName;
                create.tempNickName = mp.nickName;
                create.headId = FirstOf(data.headIds);
                create.patternId = FirstOf(data.patternIds);
                create.bodyId = FirstOf(data.bodyIds);
                create.haloId = FirstOf(data.haloIds);
                create.moveSpeed = mp.Speed;
                create.defaultDirection = mp.direction;
                create.invisible = mp.invisibleLeft > 0f;
                create.enemy = mp.enemy;
                create.born = Cell(mp.cellX, mp.cellY);
                create.head = new Vector2f { x = mp.cellX, y = mp.cellY };
                create.body = new List<Vector2>(mp.trail);
                to.Send(create, groupId);
            }
            else
            {
                PlayerCreate_STC create = new PlayerCreate_STC();
                create.userId = mp.userId;
                create.playerId = mp.player.userId;
                create.nickName = data.nickName;
                create.tempNickName = mp.nickName;
                create.headId = FirstOf(data.headIds);
                create.patternId = FirstOf(data.patternIds);
                create.bodyId = FirstOf(data.bodyIds);
                create.haloId = FirstOf(data.haloIds);
                create.moveSpeed = mp.Speed;
                create.defaultDirection = mp.direction;
                create.invisible = mp.invisibleLeft > 0f;
                create.enemy = mp.enemy;
                create.born = Cell(mp.cellX, mp.cellY);
                create.head = new Vector2f { x = mp.cellX, y = mp.cellY };
                create.body = new List<Vector2>(mp.trail);
                create.region = Runs(CellsOf(mp.userId));
                to.Send(create, groupId);
            }
        }

        private void SetSpeedUp(MatchPlayer mp, bool on)
        {
            if (mp.speedUp == on)
            {
                return;
            }
            mp.speedUp = on;
            Broadcast(new SpeedChanged_STC { begin = on, moveSpeed = mp.Speed, userId = mp.userId });
            mp.session.Send(new SyncEnergy_STC { energyValue = (uint)mp.energy }, groupId);
        }

        /// <summary>
        /// The time is up: each player gets the result, its grading and the chest it won.
        /// </summary>
        private void End()
        {
            over = true;
            List<MatchPlayer> ranked = new List<MatchPlayer>();
            foreach (MatchPlayer mp in players.Values)
            {
                if (mp.ready)
                {
                    ranked.Add(mp);
                }
            }
            ranked.Sort((a, b) => Score(b).CompareTo(Score(a)));
            if (gameMode == kTeamMode)
            {
                Broadcast(TeamResult());
            }
            else
            {
                GameOver_STC result = new GameOver_STC();
                foreach (MatchPlayer mp in ranked)
                {
                    UserData_STC data = mp.player.data;
                    result.infos.Add(new GameOverInfo
                    {
                        userId = mp.userId,
                        playerId = mp.player.userId,
                        tempNickName = mp.nickName,
                        avatarType = data.avatarType,
                        avatarUrl = data.avatarUrl,
                        sex = data.sex,
                        score = Math.Max(Score(mp), mp.maxScore),
                        gridNum = (uint)CellsOf(mp.userId).Count,
                        killNumber = mp.kills,
                    });
                }
                Broadcast(result);
            }
            for (int i = 0; i < ranked.Count; i++)
            {
                MatchPlayer mp = ranked[i];
                mp.session.Send(Grade(mp, i + 1));
                mp.session.Send(m_world.GameOverChest(mp.player, i + 1));
                uint grid = (uint)GridOf(mp);
                m_world.RecordGame(mp.player, new Snake.Friend.PlayerHistoryStandingsData
                {
                    areaNum = grid,
                    finalAreaNum = grid,
                    gameModleSate = (byte)gameMode,
                    killNum = mp.kills,
                    ranking = (byte)(i + 1),
                    time = World.Now,
                }, Math.Max(Score(mp), mp.maxScore));
                Handlers.AddActivityProgress(mp.player, World.kGamesTask, 1);
            }
        }

        /// <summary>
        /// The grading of a place: the winner of a free battle gains a star and a win in its streak;
        /// a first kill, revenges and the streak earn grade points, and each hundred a star.
        /// </summary>
        private RankDataChange_STC Grade(MatchPlayer mp, int place)
        {
            Player player = mp.player;
            UserData_STC data = player.data;
            if (gameMode == kFreeMode)
            {
                player.winStreak = place == 1 ? player.winStreak + 1 : 0;
                if (place == 1)
                {
                    World.AddStar(data);
                }
            }
            RankDataChange_STC change = new RankDataChange_STC { rankId = (byte)place };
            change.firstKillScore = (byte)(mp.firstKill ? kFirstKillPoints : 0);
            change.revengeScore = (byte)(Math.Min(mp.revenges, 3) * kRevengePoints);
            change.contiWinScore = (byte)(player.winStreak > 1 ? Math.Min(player.winStreak - 1, 4) * kWinStreakPoints : 0);
            data.rankScore += (uint)(change.firstKillScore + change.revengeScore + change.contiWinScore);
            if (data.rankScore >= 100)
            {
                data.rankScore -= 100;
                World.AddStar(data);
            }
            change.rank = (byte)data.rankSection;
            change.duan = (byte)data.rankNumber;
            change.star = data.rankStar;
            change.score = (byte)data.rankScore;
            return change;
        }

        private TeamGameOver_STC TeamResult()
        {
            TeamGameOver_STC result = new TeamGameOver_STC();
            List<TeamGameOverTeamInfo> teams = new List<TeamGameOverTeamInfo>();
            List<uint> scores = new List<uint>();
            for (int t = 0; t < kTeamCount; t++)
            {
                TeamGameOverTeamInfo team = new TeamGameOverTeamInfo { teamId = (byte)t };
                // A player's contribution, in tenths of a percent: its cells and kill score of all
                // its team's.
                uint total = 0;
                foreach (MatchPlayer mp in players.Values)
                {
                    total += mp.ready && mp.teamId == t ? mp.taken + mp.bonus : 0;
                }
                foreach (MatchPlayer mp in players.Values)
                {
                    if (mp.ready && mp.teamId == t)
                    {
                        UserData_STC data = mp.player.data;
                        team.playerInfos.Add(new TeamGameOverPlayerInfo
                        {
                            userId = mp.userId,
                            playerId = mp.player.userId,
                            tempNickName = mp.nickName,
                            avatarType = data.avatarType,
                            avatarUrl = data.avatarUrl,
                            sex = data.sex,
                            killNumber = (ushort)mp.kills,
                            deadNumber = (ushort)mp.deaths,
                            gridNum = (ushort)mp.taken,
                            contribution = (ushort)(total == 0 ? 0 : (mp.taken + mp.bonus) * 1000 / total),
                        });
                    }
                }
                teams.Add(team);
                scores.Add((uint)CellsOf((ulong)t + 1).Count);
            }
            for (int t = 0; t < kTeamCount; t++)
            {
                byte rank = 1;
                for (int o = 0; o < kTeamCount; o++)
                {
                    if (scores[o] > scores[t])
                    {
                        rank++;
                    }
                }
                teams[t].rank = rank;
            }
            teams.Sort((a, b) => a.rank.CompareTo(b.rank));
            result.infos = teams;
            return result;
        }

        private TeamInfoList_STC TeamInfos()
        {
            TeamInfoList_STC list = new TeamInfoList_STC();
            for (int t = 0; t < kTeamCount; t++)
            {
                list.infoList.Add(new TeamInfo
                {
                    teamId = (byte)t,
                    safePoint = TeamBase(t),
                    safeLength = kTeamBaseSize,
                    score = (uint)CellsOf((ulong)t + 1).Count,
                    teamMemberCount = (byte)TeamMembers((byte)t),
                });
            }
            return list;
        }

        private int TeamMembers(byte teamId)
        {
            int n = 0;
            foreach (MatchPlayer mp in players.Values)
            {
                if (mp.teamId == teamId)
                {
                    n++;
                }
            }
            return n;
        }

        /// <summary>
        /// The corner of a team's base: three bases spread over the map.
        /// </summary>
        private Vector2 TeamBase(int teamId)
        {
            int[] xs = { sizeX / 6, sizeX * 4 / 6, sizeX / 2 - kTeamBaseSize / 2 };
            int[] ys = { sizeY / 6, sizeY / 6, sizeY * 4 / 6 };
            return Cell(xs[teamId], ys[teamId]);
        }

        private void SendScores()
        {
            PlayerScores_STC scores = new PlayerScores_STC();
            foreach (MatchPlayer mp in players.Values)
            {
                if (mp.ready)
                {
                    uint score = Score(mp);
                    mp.maxScore = Math.Max(mp.maxScore, score);
                    scores.scores.Add(new PlayerScore { userId = mp.userId, score = score - mp.bonus, bonusScore = mp.bonus, gridNum = (ushort)GridOf(mp), killNumber = (byte)mp.kills });
                }
            }
            Broadcast(scores);
        }

        /// <summary>
        /// The cells a player's snake has taken (its own in a free battle, its team's otherwise).
        /// </summary>
        private int GridOf(MatchPlayer mp)
        {
            return mp.alive ? CellsOf(Home(mp)).Count : 0;
        }

        public uint Score(MatchPlayer mp)
        {
            return (uint)GridOf(mp) + mp.bonus;
        }

        private ulong Home(MatchPlayer mp)
        {
            return gameMode == kTeamMode ? (ulong)mp.teamId + 1 : mp.userId;
        }

        private List<Vector2> CellsOf(ulong owner)
        {
            List<Vector2> cells = new List<Vector2>();
            for (int j = 0; j < sizeY; j++)
            {
                for (int i = 0; i < sizeX; i++)
                {
                    if (m_owner[i, j] == owner)
                    {
                        cells.Add(Cell(i, j));
                    }
                }
            }
            return cells;
        }

        /// <summary>
        /// Cells as the client reads a region: runs along x, (x, y, length).
        /// </summary>
        private static List<Snake.BasicTypes.Vector3> Runs(List<Vector2> cells)
        {
            List<Vector2> sorted = new List<Vector2>(cells);
            sorted.Sort((a, b) => a.y != b.y ? a.y.CompareTo(b.y) : a.x.CompareTo(b.x));
            List<Snake.BasicTypes.Vector3> runs = new List<Snake.BasicTypes.Vector3>();
            foreach (Vector2 c in sorted)
            {
                Snake.BasicTypes.Vector3 last = runs.Count > 0 ? runs[runs.Count - 1] : null;
                if (last != null && last.y == c.y && last.x + last.z == c.x)
                {
                    last.z++;
                }
                else
                {
                    runs.Add(new Snake.BasicTypes.Vector3 { x = c.x, y = c.y, z = 1 });
                }
            }
            return runs;
        }

        private static Vector2 Cell(int x, int y)
        {
            return new Vector2 { x = (ushort)x, y = (ushort)y };
        }

        private static byte Opposite(byte direction)
        {
            return (byte)(direction == 1 ? 2 : direction == 2 ? 1 : direction == 3 ? 4 : direction == 4 ? 3 : 0);
        }

        private static uint FirstOf(Dictionary<uint, byte> items)
        {
            foreach (uint id in items.Keys)
            {
                return id;
            }
            return 0;
        }

        private void Broadcast<T>(T msg) where T : SkyNet.Message
        {
            foreach (MatchPlayer mp in players.Values)
            {
                if (mp.ready)
                {
                    mp.session.Send(msg, groupId);
                }
            }
            SendToWatchers(msg);
        }
    }

    public partial class World
    {
        // SkillIDConfig on the client.
        public const uint kSkillInvisible = 60001;
        public const uint kSkillSpeedUp = 60002;
        // GameOverTreasureChests_STC.code: 1 no room for another chest, 2 a chest was won.
        public const byte kChestFull = 1;
        public const byte kChestWon = 2;
        public const int kMaxChests = 4;

        /// <summary>
        /// Running matches by group id (the route of their group messages).
        /// </summary>
        public readonly Dictionary<ulong, Match> matches = new Dictionary<ulong, Match>();
        /// <summary>
        /// Seconds of a round, and cells of a side of the map, of the matches made from now on.
        /// </summary>
        public float roundSeconds = 90f;
        public int mapSize = 60;
        public const float kTickSeconds = 0.05f;

        private ulong m_nextGroupId = 1;
        private Timer m_matchTimer;

        /// <summary>
        /// The running match of the mode that the player joins, a new one if there is none.
        /// </summary>
        public Match MatchToJoin(uint gameMode)
        {
            foreach (Match m in matches.Values)
            {
                if (!m.over && m.gameMode == gameMode)
                {
                    return m;
                }
            }
            Match match = new Match(this, m_nextGroupId++, gameMode, mapSize, roundSeconds);
            matches.Add(match.groupId, match);
            if (m_matchTimer == null)
            {
                m_matchTimer = new Timer(TickMatches, null, (int)(kTickSeconds * 1000), (int)(kTickSeconds * 1000));
            }
            return match;
        }

        /// <summary>
        /// The match and the player in it that a group message comes from, or null.
        /// </summary>
        public MatchPlayer InMatch(Session session, out Match match)
        {
            MatchPlayer mp = null;
            if (matches.TryGetValue(session.route, out match) && session.player != null)
            {
                match.players.TryGetValue(session.sessionId, out mp);
            }
            return mp;
        }

        /// <summary>
        /// A chest for the end of a round, while the player has room for one: the best quality of
        /// the chest table for the first place, the next one for the second, the first for the rest.
        /// </summary>
        public GameOverTreasureChests_STC GameOverChest(Player player, int place)
        {
            // A chest's id is its slot on the client, 0 to kMaxChests - 1: the lowest free one.
            uint id = 0;
            while (id < kMaxChests && player.chests.Exists(c => c.id == id))
            {
                id++;
            }
            if (id >= kMaxChests)
            {
                return new GameOverTreasureChests_STC { code = kChestFull };
            }
            player.chests.Add(new TreasureChestsData { id = id, qualityId = (byte)Math.Max(1, chestQualities.Count + 1 - place), state = 0 });
            if (player.session != null)
            {
                player.session.Send(new TreasureChests_STC { data = player.chests });
            }
            return new GameOverTreasureChests_STC { code = kChestWon, treasureChestsId = id };
        }

        private void TickMatches(object state)
        {
            lock (this)
            {
                foreach (Match match in new List<Match>(matches.Values))
                {
                    try
                    {
                        match.Tick(kTickSeconds);
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("match " + match.groupId + " failed: " + e);
                        match.over = true;
                    }
                    if (match.over)
                    {
                        matches.Remove(match.groupId);
                    }
                }
                TellStates();
                if (matches.Count == 0)
                {
                    m_matchTimer.Dispose();
                    m_matchTimer = null;
                }
            }
        }
    }
}
