using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Xunit;

// The rules the network jobs rest on: the request queue's retry and back-off (NetWorkController)
// and the paging of the global leaderboard (RankData with RankUI).
public class GamePlay2Rules
{
    [Fact]
    public void AfterASuccessTheBudgetIsFiveSoALaterOutagePausesAfterSevenTries()
    {
        using (var p = new Play())
        {
            p.Server.Dispose();
            G2.PlayRoundToTheEnd(p);  // the round's best time is uploaded as it ends
            Assert.True(G2.Until(p, () => G2.Lines(p, "error:Connection refused") == 7, 200));
            p.Do("frames 400");
            Assert.Equal(7, G2.Lines(p, "error:Connection refused"));
        }
    }

    [Fact]
    public void ARequestWithoutAnswerTimesOutAfter1300FramesAndIsSentAgain()
    {
        using (var p = new Play())
        {
            int port = new Uri(p.Server.Url).Port;
            p.Server.Dispose();
            var silent = new TcpListener(IPAddress.Loopback, port);
            var held = new List<TcpClient>();  // the first try and the retry
            silent.Start();
            try
            {
                p.Do("click Leaderboard", "frames 35");
                Assert.Contains("LoadingPanel", G2.Screens(p));
                p.Do("frames 1250");
                Assert.Equal(0, G2.Lines(p, "Load time out:" + p.Server.Url + "ToiletWar/tw.go"));
                Assert.True(G2.Until(p, () => G2.Lines(p, "Load time out:" + p.Server.Url + "ToiletWar/tw.go") == 1, 60));
                Assert.DoesNotContain("LoadingPanel", G2.Screens(p));
                Assert.True(G2.Until(p, () => { while (silent.Pending()) held.Add(silent.AcceptTcpClient()); return held.Count == 2; }, 100));
            }
            finally
            {
                held.ForEach(c => c.Dispose());
                silent.Stop();
            }
        }
    }

    [Fact]
    public void ABoardOpenedBeforeSignInLoadsOnceTheGameHasSignedIn()
    {
        var gone = new GameServer();
        int port = new Uri(gone.Url).Port;
        gone.Dispose();
        using (var p = new Play(null, gone))
        {
            Facebook.Unity.FB.TestLogIn("fb90", "Ann", new string[0]);
            p.Do("click Leaderboard", "frames 60", "click FriendsTab", "click FriendsTab");  // a Facebook sign-in, then both boards asked for
            Assert.Contains("LoadingPanel", G2.Screens(p));
            using (new GameServer(port))
            {
                Assert.True(G2.Until(p, () => p.Log.ToString().Contains("success : EN_NETWORK_REGISTER"), 1500));
                p.Do("click GlobalTab");
                Assert.True(G2.Until(p, () => G2.Shows(p, "GlobalCell_1:")));
                Assert.DoesNotContain("LoadingPanel", G2.Screens(p));
                p.Do("click FriendsTab");
                Assert.True(G2.Until(p, () => G2.Shows(p, "LocalCell_1:")));
            }
        }
    }

    [Fact]
    public void GlobalPagesAreNumberedAcrossPagesAndStopAtTheTenth()
    {
        using (var p = new Play())
        {
            G2.AddPlayers(p.Server, 45);
            p.Do("click Leaderboard", "scroll GlobalScrollBar 1");
            Assert.True(G2.Until(p, () => G2.Shows(p, "GlobalCell_200:")));
            p.Do("frames 30");
            string s = p.Show();
            Assert.DoesNotContain("GlobalCell_201", s);
            Assert.Contains("GlobalCell_41: 41 st | p41 |", s);
            Assert.Contains("GlobalCell_47: 47 st |  | 00 : 00 : 00 |", s);  // past the last player
        }
    }
}
