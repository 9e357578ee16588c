/*
 * Covers the timeline of messages and approvals, signed in as one approver. Tests open a timeline
 * tile, act on messages or requests, and then check the screen text and alerts. Some tests change
 * the server's Data directly between steps to act out deletes or decisions made elsewhere, and
 * then check what the app does next.
 */
using System.Linq;
using Xunit;

namespace MobileApp.Tests
{
    public class TimelineTests : PhoneTest
    {
        /// <summary>
        /// Signs in, opens the timeline and returns the screen for the given tile.
        /// </summary>
        private string OpenTimeline(string user, string password, string tile)
        {
            SignIn(user, password);
            Tap("AnaSayfaTimeline.png");
            return Tap(tile);
        }

        [Fact]
        public void MessagesShowNewestFirstAreMarkedReadAndSwipeDeletes()
        {
            var list = OpenTimeline("mehmet", "mehmet123", "TimelineOnay.png");
            // (?s) lets . cross line breaks, so this checks the order 4 saat, then 3 gün, then the
            // pending-approvals message: newest first.
            Assert.Matches("(?s)\\*Can Öztürk 4 saat.*\\*Can Öztürk 3 gün.*Bekleyen onaylarınızı", list);
            // Once the messages have been read, the previous screen should no longer show the
            // count 2 after the tile.
            Assert.DoesNotContain("TimelineOnay.png\n*2*", Do("back"));
            Tap("TimelineOnay.png");
            Do("swipe " + Phone.Find("[swipe]"));
            // "yes" confirms the delete prompt raised by the swipe.
            var screen = Do("yes");
            Assert.DoesNotContain("4 saat", screen);
            // Passes when two Onay messages for personelId 2 remain, one fewer than the three
            // listed.
            Assert.Equal(3, Data["mesajlar"].AsArray().Count(m => (int)m["personelId"] == 2 && (string)m["messageType"] == "Onay") + 1);
        }

        [Fact]
        public void MessageWithoutAnApprovalIdAndARefusedDeleteAlert()
        {
            OpenTimeline("mehmet", "mehmet123", "TimelineOnay.png");
            Tap("Bekleyen onaylarınızı");
            Do("yes");
            // Removing a stored message on the server side makes the following delete request
            // fail, which raises the error alert.
            Data["mesajlar"].AsArray().RemoveAt(1);
            Do("swipe " + Phone.Find("[swipe]"));
            Do("yes");
            Assert.Equal(new[] { "Onay: Bekleyen onaylarınızı portaldan inceleyiniz.", ": Onay Bulunamadı", "Uyarı: Mesaj Silinsin mi?", "Hata: Mesaj Silinirken Hata Oluştu" }, Phone.Alerts);
        }

        [Fact]
        public void ApprovingALeaveMovesItOutOfThePendingList()
        {
            OpenTimeline("mehmet", "mehmet123", "TimelineOnay.png");
            Tap("3 gün Yıllık İzin");
            var details = Do("yes");
            Assert.Contains("İzin Tipi\nYıllık İzin", details);
            Assert.Contains("Açıklama\nMemleket", details);
            // Decided elsewhere meanwhile: each refusal shows its error and the details again.
            Data["onaylar"][0]["status"] = 2;
            Tap("ApprovalOnay.png");
            // Rejecting while the status is 2 also fails and returns to the same details screen.
            Assert.Equal(details, Tap("ApprovalRed.png"));
            Assert.Equal(new[] { "Hata: Onaylanmış ya da Reddedilmiş Talep", "Hata: Onaylanmış ya da Reddedilmiş Talep" }, Phone.Alerts.TakeLast(2));
            // Setting the status back to 0 makes the request pending again, so the next approval
            // succeeds.
            Data["onaylar"][0]["status"] = 0;
            Assert.Contains("== ListPage", Tap("ApprovalOnay.png"));
            Assert.Contains("Sonuç: Talep Başarıyla Onaylandı", Phone.Alerts);
            Tap("3 gün Yıllık İzin");
            // Reopening the approved request reports it as already decided.
            Assert.Contains("Onaylanmış ya da Reddedilmiş Talep", Do("yes"));
            SignIn("can", "can123");
            Tap("AnaSayfaIzin.png");
            // The requester's list of leave requests should no longer show the approved annual
            // leave.
            Assert.DoesNotContain("Yıllık İzin", Tap("İzin Talepleri"));
        }

        [Fact]
        public void DecidingADocumentRequestOnce()
        {
            OpenTimeline("mehmet", "mehmet123", "TimelineBelge.png");
            var page = Tap("2 adet Çalışma Belgesi");
            Assert.Contains("Talep Yapan\nCan Öztürk\nBelge Ad\nÇalışma Belgesi\nBelge Adet\n2\nAçıklama\nBanka için", page);
            Type("[editor]", "Hazırlandı");
            Assert.Contains("== ListPage", Tap("ApprovalOnay.png"));
            // The note typed in the editor is stored on the document request when it is approved.
            Assert.Equal("Hazırlandı", (string)Data["belgeTalepleri"][0]["note"]);
            Assert.Contains("Onaylanmış ya da Reddedilmiş Talep", Tap("2 adet Çalışma Belgesi"));
        }
    }
}
