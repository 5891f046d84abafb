/*
 * Pins down the network rules the job tests rely on: how many failed tries the request queue makes
 * before it pauses, how long an unanswered request waits, what becomes of a reply that is not
 * JSON, and how leaderboard pages and tab switches are matched to their replies. Outages are made
 * by disposing the game's server and later starting a GameServer on the same port. Silence comes
 * from a TcpListener that accepts connections but never answers, or from holding the lock on the
 * server's user list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

// The rules the network jobs rest on: the request queue's retry and back-off (NetWorkController)
// and the paging of the global leaderboard (RankData with RankUI).
public class GamePlay2Rules
{
    [Fact]
    public void AfterASuccessTheBudgetIsFiveSoALaterOutagePausesAfterSixTries()
    {
        using (var p = new Play())
        {
            // The server is stopped only after the start's sign-up has succeeded, so the smaller
            // budget applies.
            p.Server.Dispose();
            G2.PlayRoundToTheEnd(p);  // the round's best time is uploaded as it ends
            // Six failures are the first try plus a budget of five.
            Assert.True(G2.Until(p, () => G2.Lines(p, "error:Connection refused") == 6, 200));
            p.Do("frames 400");
            // No seventh try is logged during the 400 frames that follow.
            Assert.Equal(6, G2.Lines(p, "error:Connection refused"));
        }
    }

    [Fact]
    public void ARequestWithoutAnswerTimesOutAfter1300FramesAndIsSentAgain()
    {
        using (var p = new Play())
        {
            // The port is kept so the listener can take over the game's address.
            int port = new Uri(p.Server.Url).Port;
            p.Server.Dispose();
            var silent = new TcpListener(IPAddress.Loopback, port);
            var held = new List<TcpClient>();  // the first try and the retry
            silent.Start();
            try
            {
                // The board's first-page request goes to the listener, which never answers.
                p.Do("click Leaderboard", "frames 35");
                Assert.Contains("LoadingPanel", G2.Screens(p));
                // 35 + 1250 = 1285 frames have passed, still short of the 1300-frame timeout, so
                // no timeout line yet.
                p.Do("frames 1250");
                Assert.Equal(0, G2.Lines(p, "Load time out:" + p.Server.Url + "ToiletWar/tw.go"));
                // Within 60 more frames (up to frame 1345) exactly one timeout is logged.
                Assert.True(G2.Until(p, () => G2.Lines(p, "Load time out:" + p.Server.Url + "ToiletWar/tw.go") == 1, 60));
                // A timeout closes the loading panel.
                Assert.DoesNotContain("LoadingPanel", G2.Screens(p));
                // Pending connections are accepted as they arrive; two means the request was sent
                // again after the timeout.
                Assert.True(G2.Until(p, () => { while (silent.Pending()) held.Add(silent.AcceptTcpClient()); return held.Count == 2; }, 100));
            }
            finally
            {
                // Accepted clients are disposed before the listener stops.
                held.ForEach(c => c.Dispose());
                silent.Stop();
            }
        }
    }

    [Fact]
    public void AReplyTheGameCannotReadIsAFailureAndTheQueueGoesOn()
    {
        // The listener takes over the address of a stopped server, and a real server later comes
        // back on the same port.
        var gone = G2.Gone(out int port);
        // Answers the sign-up, then the board's first page with a body that is not JSON.
        var odd = new HttpListener();
        // The listener listens on the same URL prefix the game was given.
        odd.Prefixes.Add(gone.Url);
        odd.Start();
        // The background thread answers exactly two requests, in arrival order, and then closes
        // the listener so the address refuses again.
        var answers = new Thread(() =>
        {
            foreach (string body in new[] { "{\"userNum\":1,\"orderList\":[{\"key\":\"USER_REG\",\"order\":{\"sid\":\"s1\",\"userid\":\"101\"}}]}", "<html>busy</html>" })
            {
                // GetContext blocks until the next request arrives.
                HttpListenerContext c = odd.GetContext();
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                c.Response.Close();
            }
            odd.Close();
        }) { IsBackground = true };
        answers.Start();
        using (var p = new Play(null, gone))
        {
            p.Do("click Leaderboard");
            // Both replies have been sent once the thread has ended.
            Assert.True(G2.Until(p, () => !answers.IsAlive, 1500));
            using (new GameServer(port))
            {
                // The page whose reply could not be read is asked for again and now loads, so the
                // queue moved on past the failure.
                Assert.True(G2.Until(p, () => G2.Shows(p, "GlobalCell_1: 1 st |")));
                Assert.DoesNotContain("LoadingPanel", G2.Screens(p));
            }
        }
    }

    [Fact]
    public void EachBoardIsBuiltFromItsOwnReplyWhenTheTabsSwitchWhileOneLoads()
    {
        using (var p = new Play())
        {
            // With three players on the server, p01 leads the global board and p02, fb2, leads the
            // friends board.
            G2.AddPlayers(p.Server, 3);
            Facebook.Unity.FB.TestLogIn("fb90", "Ann", new[] { "fb2" });
            lock (p.Server.Users)  // the server answers nothing while this is held
            {
                p.Do("click Leaderboard", "click FriendsTab");  // the Facebook sign-in
                // Waits until the friends board's request sits in the queue while the server is
                // stalled.
                Assert.True(G2.Until(p, () => NetWorkController.httpResponseList.Values.Any(r => r.responseID == NetWorkController.ENNETWORKTYPE.EN_NETWORK_RANKDATA), 60));
                // The tab is switched while that reply is still outstanding.
                p.Do("click FriendsTab");
            }
            G2.Settle(p);
            p.Do("click GlobalTab");
            // Once replies flow again, the global board holds global rows.
            Assert.True(G2.Until(p, () => G2.Shows(p, "GlobalCell_1: 1 st | p01 |"), 60));
            lock (p.Server.Users)
            {
                // Tabs are switched and the global board is scrolled to the bottom, all while a
                // reply is outstanding.
                p.Do("click FriendsTab", "click GlobalTab", "scroll GlobalScrollBar 1", "frames 20");
            }
            G2.Settle(p);
            p.Do("click FriendsTab");
            // The friends board is still built from the friends reply.
            Assert.True(G2.Until(p, () => G2.Shows(p, "LocalCell_1: 1 st | p02 |"), 60));
        }
    }

    [Fact]
    public void APageThatFailedIsAskedForAgainOnlyByTheBoard()
    {
        using (var p = new Play())
        {
            int port = new Uri(p.Server.Url).Port;
            // The server goes away before the board is opened.
            p.Server.Dispose();
            p.Do("click Leaderboard");
            Assert.True(G2.Until(p, () => G2.Lines(p, "error:Connection refused") > 0, 300));  // the first page fails
            p.Do("frames 30");  // the board asks for it again
            using (new GameServer(port))
            {
                // With the server back on the same port, the failed first page is loaded.
                Assert.True(G2.Until(p, () => G2.Shows(p, "GlobalCell_1: 1 st |"), 1500));
                G2.Settle(p);
                // A later page is asked for only by scrolling, so the board is what asks again.
                p.Do("scroll GlobalScrollBar 0.15");
                // Row 21 carries an empty name, being past every player the new server holds.
                Assert.True(G2.Until(p, () => G2.Shows(p, "GlobalCell_21: 21 st |  |")));
            }
        }
    }

    [Fact]
    public void ABoardOpenedBeforeSignInLoadsOnceTheGameHasSignedIn()
    {
        // The game starts against a stopped address, so it has not signed up yet.
        var gone = G2.Gone(out int port);
        using (var p = new Play(null, gone))
        {
            Facebook.Unity.FB.TestLogIn("fb90", "Ann", new string[0]);
            p.Do("click Leaderboard", "frames 60", "click FriendsTab", "click FriendsTab");  // a Facebook sign-in, then both boards asked for
            // The board stays loading while the game is still not signed up.
            Assert.Contains("LoadingPanel", G2.Screens(p));
            using (new GameServer(port))
            {
                // The sign-up must succeed before the boards can load.
                Assert.True(G2.Until(p, () => p.Log.ToString().Contains("success : EN_NETWORK_REGISTER"), 1500));
                p.Do("click GlobalTab");
                // Each board fills once it is shown again after the sign-up.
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
            // With 45 players, the board has real rows for ranks 1 to 46.
            G2.AddPlayers(p.Server, 45);
            p.Do("click Leaderboard", "scroll GlobalScrollBar 1");
            // 200 cells are ten pages of 20.
            Assert.True(G2.Until(p, () => G2.Shows(p, "GlobalCell_200:")));
            // 30 more frames give an eleventh page time to appear, and it must not.
            p.Do("frames 30");
            string s = p.Show();
            Assert.DoesNotContain("GlobalCell_201", s);
            // Ranks and names keep counting across the page boundary.
            Assert.Contains("GlobalCell_41: 41 st | p41 |", s);
            Assert.Contains("GlobalCell_47: 47 st |  | 00 : 00 : 00 |", s);  // past the last player
        }
    }
}
