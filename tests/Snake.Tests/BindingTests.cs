extern alias GameServerStub;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Stub = GameServerStub::GameServer;
using Xunit;

/// <summary>
/// Jobs 7 and 8 of JOBS.md (binding the account, phone and account sign-in) against the game server
/// stand-in on a free port of this machine.
/// </summary>
public class BindingTests
{
    [Fact]
    public void RegisteredPhoneAccountIsBoundToThePlayerAndItsPhoneBound()
    {
        using (Stub.Server server = StartTests.StartServer())
        {
            string[] result = (string[])GameContext.Run(typeof(BindingJobs), nameof(BindingJobs.RegisterAPhoneAccountAndBindIt), StartTests.NewSaveFolder(), (uint)server.Port);

            lock (server.world)
            {
                Stub.Player player = server.world.playersByOpenId.Values.Single();
                Assert.Equal(result[0], player.openId);
                Assert.Equal(new[] { player.data.nickName, "true" }, result.Skip(1));
            }
        }
    }

    [Fact]
    public void ResetPasswordNeedsTheSmsCodeAndTheNewPasswordSignsIn()
    {
        using (Stub.Server server = StartTests.StartServer())
        {
            string openId = (string)GameContext.Run(typeof(BindingJobs), nameof(BindingJobs.ResetPasswordAndLogIn), StartTests.NewSaveFolder(), (uint)server.Port);

            lock (server.world)
            {
                Assert.Equal(openId, server.world.playersByOpenId.Values.Single().openId);
            }
        }
    }

    [Fact]
    public void BindingTheSignedInAccountAgainIsRefused()
    {
        using (Stub.Server server = StartTests.StartServer())
        {
            GameContext.Run(typeof(BindingJobs), nameof(BindingJobs.BindTheSignedInAccount), StartTests.NewSaveFolder(), (uint)server.Port);

            lock (server.world)
            {
                Assert.Single(server.world.playersByOpenId);
            }
        }
    }
}

/// <summary>
/// Jobs 7 and 8 as a player does them, each from one start of the program (GameContext). The
/// binding window is opened as SettingUI's sign-in button opens it for a guest (no guest can sign in
/// in this version: LoginUI hides its guest button), and the account sign-in from it as its account
/// button does (shown only while activity 10030 is on, a switch of a web service not reached here).
/// </summary>
public static class BindingJobs
{
    /// <summary>
    /// Job 8: register a phone account with the code sent by SMS, which signs it in and binds it to
    /// the player (back in the lobby as an account login); then bind the phone in the lobby's phone
    /// window. Gives the account's openId, the name the lobby shows and whether the phone is bound.
    /// </summary>
    public static string[] RegisterAPhoneAccountAndBindIt(string save, uint port)
    {
        StartJobs.LogIn(save, port);
        FrontUI lobby = StartJobs.Window<FrontUI>(MyWndID.FrontUI);
        MyWndManager.Instance.Open(MyWndID.BindingUI);
        AccountLoginUI login = MyWndManager.Instance.Open<AccountLoginUI>(MyWndID.AccountLoginUI);
        EngineHost.Click(login.mPhoneRegistered.gameObject);
        PhoneRegisterrdUI register = StartJobs.Window<PhoneRegisterrdUI>(MyWndID.PhoneRegisteredUI);
        Assert.True(register.IsActice);

        Type(register.mPhoneInput, "13800000000");
        EngineHost.Click(register.mGetVerifyCodeBtn);
        Assert.True(StartJobs.RunUntil(() => register.mAgainAcquireVerifyObj.activeSelf, 1f));
        Type(register.mVerifyCodeInput, SmsCode("13800000000"));
        Type(register.mPasswordInput, "secret");
        EngineHost.Click(register.mSureBtn);
        Assert.True(StartJobs.RunUntil(() => GlobalData.playerData.mLonginMode == LoginMode.account && lobby.IsActice, 5f));
        string openId = GlobalData.playerData.GetLoginData(LoginMode.account).openID;

        EngineHost.Click(lobby.mBindingPhoneBtn);
        BindingPhoneUI phone = StartJobs.Window<BindingPhoneUI>(MyWndID.BindingPhoneUI);
        Type(phone.mPhoneInput, "13800000000");
        EngineHost.Click(phone.mAcquireVerifyBtn);
        StartJobs.RunUntil(() => false, 0.1f);
        Type(phone.mVerifInput, SmsCode("13800000000"));
        EngineHost.Click(phone.mBindingBtn);
        Assert.True(StartJobs.RunUntil(() => !phone.IsActice, 1f));
        Assert.Contains("绑定手机成功", StartJobs.TextsOf(StartJobs.Window<TipsUI>(MyWndID.TipsUI)));

        string[] result = { openId, lobby.mName_text.text, MySkyNet.isBindPhoneWithBlock().ToString().ToLower() };
        StartJobs.Quit();
        return result;
    }

    /// <summary>
    /// Job 8 for a phone account registered before: a reset of its password with a wrong SMS code
    /// is refused, with the right one it is done; the old password then fails and the new one signs
    /// in and binds the account. Gives the account's openId.
    /// </summary>
    public static string ResetPasswordAndLogIn(string save, uint port)
    {
        StartJobs.LogIn(save, port);
        com.skynet.sdk.SkyNetActivity activity = com.skynet.sdk.SkyNetActivity.Instance;
        activity.GetCellPhoneVerifyCode("13900000000");
        activity.PhoneRegister("13900000000", "old", SmsCode("13900000000"));

        MyWndManager.Instance.Open(MyWndID.BindingUI);
        AccountLoginUI login = MyWndManager.Instance.Open<AccountLoginUI>(MyWndID.AccountLoginUI);
        EngineHost.Click(login.mFindPassword.gameObject);
        FindPasswordUI reset = StartJobs.Window<FindPasswordUI>(MyWndID.FindPasswordUI);
        Assert.True(reset.IsActice);
        Type(reset.mPhoneInput, "13900000000");
        EngineHost.Click(reset.mGetVerifyCodeBtn);
        Type(reset.mVerifyCodeInput, "x" + SmsCode("13900000000"));
        Type(reset.mNewPasswordInput, "new");
        EngineHost.Click(reset.mSureBtn);
        Assert.True(StartJobs.RunUntil(() => StartJobs.TextsOf(StartJobs.Window<TipsUI>(MyWndID.TipsUI)).Contains("验证码错误"), 1f));
        Assert.True(reset.IsActice);
        Type(reset.mVerifyCodeInput, SmsCode("13900000000"));
        EngineHost.Click(reset.mSureBtn);
        Assert.True(StartJobs.RunUntil(() => !reset.IsActice, 1f));

        Type(login.mAccountInput, "13900000000");
        Type(login.mPasswordInput, "old");
        EngineHost.Click(login.mLoginBtn);
        Assert.True(StartJobs.RunUntil(() => StartJobs.TextsOf(StartJobs.Window<TipsUI>(MyWndID.TipsUI)).Contains("账号或密码错误"), 1f));
        Type(login.mPasswordInput, "new");
        EngineHost.Click(login.mLoginBtn);
        Assert.True(StartJobs.RunUntil(() => GlobalData.playerData.mLonginMode == LoginMode.account && StartJobs.Window<FrontUI>(MyWndID.FrontUI).IsActice, 5f));
        string openId = GlobalData.playerData.GetLoginData(LoginMode.account).openID;
        StartJobs.Quit();
        return openId;
    }

    /// <summary>
    /// Job 7 with QQ, the account already signed in: the account has game data, so the player is
    /// asked whether to inherit it; yes is refused as a binding of the same account.
    /// </summary>
    public static void BindTheSignedInAccount(string save, uint port)
    {
        StartJobs.LogIn(save, port);
        BindingUI binding = MyWndManager.Instance.Open<BindingUI>(MyWndID.BindingUI);
        EngineHost.Click(binding.mQQLoginBtn);
        ComonTipUI ask = StartJobs.Window<ComonTipUI>(MyWndID.commonTip);
        Assert.True(StartJobs.RunUntil(() => ask.IsActice, 5f));
        Assert.False(binding.IsActice);
        Assert.Equal(LanguageTextManager.GetString("IDS_ISINHERIT"), ask.mDesText.text);

        EngineHost.Click(ask.mYesBtn.gameObject);
        string refused = LanguageTextManager.GetString("IDS_BIDINGUSER_REPETITION");
        Assert.True(StartJobs.RunUntil(() => StartJobs.TextsOf(StartJobs.Window<TipsUI>(MyWndID.TipsUI)).Contains(refused), 5f));
        Assert.Equal(LoginMode.qq, GlobalData.playerData.mLonginMode);
        StartJobs.Quit();
    }

    /// <summary>
    /// What the player types, ending the edit as the input field does when it loses focus.
    /// </summary>
    private static void Type(InputField input, string text)
    {
        input.ActivateInputField();
        input.text = text;
        input.DeactivateInputField();
    }

    /// <summary>
    /// The verify code the activity stand-in "sent by SMS" to the phone.
    /// </summary>
    private static string SmsCode(string phone)
    {
        object activity = com.skynet.sdk.SkyNetActivity.Instance;
        Dictionary<string, string> codes = (Dictionary<string, string>)activity.GetType().GetField("m_verifyCodes", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(activity);
        return codes[phone];
    }
}
