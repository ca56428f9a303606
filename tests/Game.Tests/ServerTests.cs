using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public class ServerTests
{
    static void Fresh()
    {
        Engine.Reset();
        PlayerPrefs.FilePath = null;
        PlayerPrefs.DeleteAll();
        ServerLogic.Instance = new ServerLogic();
    }

    static string Registered()
    {
        string answer = null;
        ServerLogic.Instance.Regist("阿强", string.Empty, s => answer = s, null);
        UserAccount.Instance.RegistSuccess(JsonMapper.ToObject(answer.Split('|')[1]));
        return UserAccount.Instance.UID;
    }

    [Fact]
    public void RegisteringKeepsTheAccountAndRefusesATakenOrMalformedName()
    {
        Fresh();
        string uid = Registered();
        Assert.True(UserAccount.Instance.IsRegisted);
        Assert.Equal("阿强", UserAccount.Instance.UName);

        var failures = new List<string>();
        ServerLogic.Instance.Regist("阿强", string.Empty, null, failures.Add);
        ServerLogic.Instance.Regist("12345", string.Empty, null, failures.Add);
        Assert.Equal(new[] { -10, -11 }, failures.Select(JsonUtil.GetErrorCode));
        Assert.Equal(uid, UserAccount.Instance.UID);
    }

    [Fact]
    public void AcceptedMailLeavesTheMailboxAndAnUnknownIdIsRefused()
    {
        Fresh();
        string uid = Registered();
        string mails = null, accepted = null, refused = null;
        ServerLogic.Instance.GetMailLst(uid, s => mails = s, null);
        List<MailBean> beans = JsonUtil.GetMailBean(mails);
        MailBean award = beans.Single(m => m.MultipleItem.Length == 1);
        Assert.Equal((int)Item_Type.Gold, award.MultipleItem[0].Type);
        Assert.True(award.MultipleItem[0].Amount > 0);

        ServerLogic.Instance.AcceptMailAward(uid, award.EmailID + ";", s => accepted = s, null);
        Assert.Equal(award.EmailID.ToString(), accepted.Split('|')[1]);
        ServerLogic.Instance.DeleteMail(uid, award.EmailID + ";", null, s => refused = s);
        Assert.True(JsonUtil.GetErrorCode(refused) < 0);

        ServerLogic.Instance.GetMailLst(uid, s => mails = s, null);
        Assert.Equal(beans.Count - 1, JsonUtil.GetMailBean(mails).Count);
    }

    [Fact]
    public void AnUploadedScoreIsRankedInTheCurrentSeason()
    {
        Fresh();
        string uid = Registered();
        string season = null;
        ServerLogic.Instance.UpdateRankInfo(new RankBean(50000, uid, "阿强", 999999, string.Empty), null, null, true);
        ServerLogic.Instance.GetRankSeasonInfo(uid, s => season = s, null);

        RankSeasonInfo info = JsonUtil.getSeasonInfo(season, "EndlessType");
        Assert.Equal(1, info.myRank._id);
        Assert.Equal(999999, info.myRank._score);
        Assert.Equal(uid, info.Ranklist[0]._uid);
        Assert.True(info.EndTime > System.DateTime.Now);
        Assert.Null(JsonUtil.getLastSeasonInfo(season, "EndlessType"));
    }

    [Fact]
    public void APurchaseIsAnsweredUnpaidUnlessATestPaysForIt()
    {
        Fresh();
        Application.platform = RuntimePlatform.Android;
        try
        {
            CollectInfoManager collector = CollectInfoManager.instance;
            Engine.Step();
            TalkingDataGA.Calls.Clear();
            var answers = new List<string>();
            PGIAPManager.sharedInstance.BuyItemTrigger(7, item => answers.Add("paid"), item => answers.Add("failed"));
            Assert.Contains(TalkingDataGA.Calls, c => c.StartsWith("TalkingDataGA.OnEvent(Failed_RMB_IAP"));
            Assert.DoesNotContain(TalkingDataGA.Calls, c => c.StartsWith("TDGAVirtualCurrency.OnChargeSuccess"));

            PGIAPManager.sharedInstance.SetPaidForTest(7);
            PGIAPManager.sharedInstance.BuyItemTrigger(7, item => answers.Add("paid"), item => answers.Add("failed"));
            Assert.Equal(new[] { "failed", "paid" }, answers);
            Assert.Contains(TalkingDataGA.Calls, c => c.StartsWith("TDGAVirtualCurrency.OnChargeSuccess"));
        }
        finally
        {
            Application.platform = RuntimePlatform.LinuxPlayer;
        }
    }
}
