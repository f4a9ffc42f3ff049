extern alias GameServerStub;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Stub = GameServerStub::GameServer;
using Xunit;
using static StartTests;

/// <summary>
/// Job 12 (mail) as a player does it, from one start of the program (GameContext).
/// </summary>
public static class MailJobs
{
    /// <summary>
    /// The mail rows, by the host's path (a step "name#n" is the n-th of that name).
    /// </summary>
    private const string Rows = "MyWndManager/m_root/EmailUI(Clone)/m_contentRoot/EmailContent(Clone)";

    /// <summary>
    /// The lobby's mail button shows the mail list; the second row, the mail with an attachment, is
    /// read and claimed and its items shown; the first, without attachment, is read and then deleted
    /// with the read ones. Gives the coins the lobby shows then.
    /// </summary>
    public static string ReadClaimAndDelete(string save, uint port)
    {
        StartJobs.LogIn(save, port);
        EmailUI mail = OpenMail();
        Assert.Equal(new[] { "How to play", "Welcome" }, Titles(mail));

        EngineHost.Click(EngineHost.Find(Rows + "#2/m_button"));
        EmailPopupWithAwardUI attached = StartJobs.Window<EmailPopupWithAwardUI>(MyWndID.EmailPopupWithAwardUI);
        Assert.True(StartJobs.RunUntil(() => attached.IsActice, 5f));
        Assert.Contains("Welcome", StartJobs.TextsOf(attached));
        EngineHost.Click(Field<Button>(attached, "m_sureButton").gameObject);
        EmailGetAwardResultUI award = StartJobs.Window<EmailGetAwardResultUI>(MyWndID.EmailGetAwardResultUI);
        Assert.True(StartJobs.RunUntil(() => award.IsActice, 5f));
        Assert.Contains("x500", StartJobs.TextsOf(award));
        Assert.Equal(new[] { "How to play" }, Titles(mail));
        EngineHost.Click(Field<Button>(award, "m_sureButton").gameObject);
        StartJobs.RunUntil(() => false, 0.1f);

        EngineHost.Click(EngineHost.Find(Rows + "#1/m_button"));
        EmailPopupWithoutAwardUI read = StartJobs.Window<EmailPopupWithoutAwardUI>(MyWndID.EmailPopupWithoutAwardUI);
        Assert.True(StartJobs.RunUntil(() => read.IsActice, 5f));
        Assert.Contains("Steer your snake to eat and grow; keep your head away from the others' bodies.", StartJobs.TextsOf(read));
        EngineHost.Click(Field<Button>(read, "m_sureButton").gameObject);
        EngineHost.Click(Field<Button>(mail, "m_deleteReadedButton").gameObject);
        Assert.True(StartJobs.RunUntil(() => Titles(mail).Length == 0, 5f));

        string coins = StartJobs.Window<FrontUI>(MyWndID.FrontUI).mCoin_text.text;
        StartJobs.Quit();
        return coins;
    }

    /// <summary>
    /// "Claim all" takes the attachment of every mail that has one and leaves the others.
    /// </summary>
    public static void ClaimAll(string save, uint port)
    {
        StartJobs.LogIn(save, port);
        EmailUI mail = OpenMail();
        EngineHost.Click(Field<Button>(mail, "m_oneKeyGetAwardButton").gameObject);
        EmailGetAwardResultUI award = StartJobs.Window<EmailGetAwardResultUI>(MyWndID.EmailGetAwardResultUI);
        Assert.True(StartJobs.RunUntil(() => award.IsActice, 5f));
        Assert.Contains("x500", StartJobs.TextsOf(award));
        Assert.Equal(new[] { "How to play" }, Titles(mail));
        StartJobs.Quit();
    }

    private static EmailUI OpenMail()
    {
        // the mail list comes after the lobby shows
        EmailData data = GameDataMgr.Instance.GetGameData<EmailData>(eGameDataType.email);
        Assert.True(StartJobs.RunUntil(() => data.emailData.Count == 2, 5f));
        EngineHost.Click(StartJobs.Window<FrontUI>(MyWndID.FrontUI).mEmailBtn);
        EmailUI mail = StartJobs.Window<EmailUI>(MyWndID.EmailUI);
        Assert.True(StartJobs.RunUntil(() => mail.IsActice, 5f));
        // the rows' own scripts start on the next frame
        StartJobs.RunUntil(() => false, 0.1f);
        return mail;
    }

    /// <summary>
    /// The titles of the mail rows, in the order shown.
    /// </summary>
    private static string[] Titles(EmailUI mail)
    {
        return mail.GetComponentsInChildren<EmailContent>().Select(row => Field<Text>(row, "m_title").text).ToArray();
    }

    internal static T Field<T>(object holder, string name)
    {
        return (T)holder.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(holder);
    }
}

/// <summary>
/// Job 12 of JOBS.md against the game server stand-in on a free port of this machine.
/// </summary>
public class MailTests
{
    [Fact]
    public void MailIsReadClaimedAndDeleted()
    {
        using (Stub.Server server = StartServer())
        {
            string coins = (string)GameContext.Run(typeof(MailJobs), nameof(MailJobs.ReadClaimAndDelete), NewSaveFolder(), (uint)server.Port);

            lock (server.world)
            {
                Stub.Player player = server.world.playersByOpenId.Values.Single();
                Assert.Empty(player.mails);
                Assert.Equal(1500u, player.data.currencys[Stub.World.kCoin]);
                Assert.Equal("1500", coins);
            }
        }
    }

    [Fact]
    public void ClaimAllTakesOnlyTheMailWithAttachments()
    {
        using (Stub.Server server = StartServer())
        {
            GameContext.Run(typeof(MailJobs), nameof(MailJobs.ClaimAll), NewSaveFolder(), (uint)server.Port);

            lock (server.world)
            {
                Stub.Player player = server.world.playersByOpenId.Values.Single();
                Assert.Equal(new[] { "How to play" }, player.mails.Select(m => m.head.emailTitle));
                Assert.Equal(1500u, player.data.currencys[Stub.World.kCoin]);
            }
        }
    }
}
