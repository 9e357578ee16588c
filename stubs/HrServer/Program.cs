// Stand-in for the HR portal's server: every route the app's ServiceManager calls, doing the real work
// on data kept in memory and seeded at start from seed.json. Start: --urls http://127.0.0.1:PORT
// (optional --today yyyy-MM-dd fixes the server's date). Answers are Result envelopes in the app's
// wire form: camelCase names, enums as names, dates as yyyy-MM-dd.
using System.Globalization;
using System.Text.Json.Nodes;

namespace HrServer;

public class Program
{
    public static void Main(string[] args) => Build(args).Run();

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft", LogLevel.Warning);
        builder.Services.AddSingleton(services => new Store(JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json"))).AsObject(),
            builder.Configuration["today"] is string today ? Store.Date(today) : DateTime.Today, services.GetRequiredService<ILogger<Store>>()));
        var app = builder.Build();
        app.Services.GetRequiredService<Store>().Map(app);
        return app;
    }
}

public class Store
{
    private static readonly string[] MessageTypes = { "Onay", "Belge", "DurumDegisikligi" };
    private readonly JsonObject _data;
    private readonly DateTime _today;
    private readonly ILogger _log;
    private readonly Dictionary<string, JsonObject> _tokens = new();
    private readonly object _lock = new();

    public Store(JsonObject data, DateTime today, ILogger log) => (_data, _today, _log) = (data, today, log);

    /// <summary>The data as it stands, tables by name.</summary>
    public JsonObject Data => _data;

    public static DateTime Date(JsonNode node) => DateTime.ParseExact((string)node, "yyyy-MM-dd", CultureInfo.InvariantCulture);
    private static string Text(DateTime date) => date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    private static string Tr(DateTime date) => date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
    /// <summary>An "HH:mm" hour of the day; "24:00" is the end of that day.</summary>
    private static TimeSpan Hour(JsonNode node)
    {
        var parts = ((string)node).Split(':');
        return new TimeSpan(int.Parse(parts[0], CultureInfo.InvariantCulture), int.Parse(parts[1], CultureInfo.InvariantCulture), 0);
    }

    private JsonArray Table(string name) => _data[name].AsArray();
    private IEnumerable<JsonObject> Rows(string name) => Table(name).Select(n => n.AsObject());
    private IEnumerable<JsonObject> Mine(string name, JsonObject me) => Rows(name).Where(r => (int)r["personelId"] == (int)me["id"]);
    private JsonObject Find(string name, int id) => Rows(name).FirstOrDefault(r => (int)r["id"] == id);
    private int NextId(string name) => Rows(name).Select(r => (int)r["id"]).DefaultIfEmpty().Max() + 1;
    private JsonObject Employee(int id) => Find("employees", id);
    private static string Name(JsonObject e) => e["ad"] + " " + e["soyad"];

    private static IResult Json(JsonNode node) => Results.Text(node.ToJsonString(), "application/json");
    private static IResult Ok(JsonNode data = null) => Json(new JsonObject { ["isSuccess"] = true, ["data"] = data });
    private static IResult Fail(string message) => Json(new JsonObject
    {
        ["isSuccess"] = false,
        ["message"] = message,
        ["errorInfo"] = new JsonObject { ["code"] = "Validation", ["message"] = message }
    });

    private static async Task<JsonObject> Body(HttpRequest request) =>
        JsonNode.Parse(await new StreamReader(request.Body).ReadToEndAsync()).AsObject();

    private JsonObject Me(HttpContext context)
    {
        var header = context.Request.Headers.Authorization.ToString();
        return header.StartsWith("Bearer ") && _tokens.TryGetValue(header.Substring(7), out var me) ? me : null;
    }

    public void Map(WebApplication app)
    {
        app.MapPost("/Token", (HttpRequest request) =>
        {
            var form = request.Form;
            var employee = Rows("employees").FirstOrDefault(e => (string)e["userName"] == form["userName"] && (string)e["password"] == form["password"]);
            if (form["grant_type"] != "password" || employee == null)
                return Results.Json(new { error = "invalid_grant", error_description = "Kullanıcı adı ya da şifre yanlış." }, statusCode: 400);
            var token = Guid.NewGuid().ToString("N");
            // Tokens stay valid until the server stops: the expires_in of 86400 seconds is only
            // reported in the reply and is never enforced here.
            lock (_lock) _tokens[token] = employee;
            return Results.Json(new { access_token = token, token_type = "bearer", expires_in = 86400 });
        });

        var api = app.MapGroup("/api/apiTest");
        api.AddEndpointFilter(async (context, next) =>
        {
            if (Me(context.HttpContext) == null) return Results.Unauthorized();
            // One request at a time: the data is plain JSON in memory.
            lock (_lock) return next(context).AsTask().Result;
        });
        api.MapGet("/Get", (HttpContext c) => Ok(Profile(Me(c), true)));
        api.MapGet("/CheckCellPhoneId/{id}", (HttpContext c, string id) =>
        {
            Me(c)["cellPhoneId"] = id;
            _log.LogInformation("Device {Device} registered for {User}", id, Me(c)["userName"]);
            return Ok();
        });
        MapMessages(api);
        MapApprovals(api);
        MapLeaves(api);
        MapOvertime(api);
        MapPeople(api);
        MapDocuments(api);
        api.MapGet("/DemografikRapor", () => Ok(Demographics()));
        api.MapGet("/GetEtkinlikList", () => Ok(new JsonArray(Events().ToArray())));
        api.MapPost("/KonumKaydet/", async (HttpContext c) =>
        {
            var konum = await Body(c.Request);
            konum["id"] = NextId("konumlar");
            konum["personelId"] = (int)Me(c)["id"];
            Table("konumlar").Add(konum);
            _log.LogInformation("Location {Kind} of {User}: {Lat},{Lng} {Address}", konum["konumTip"], Me(c)["userName"], konum["latitude"], konum["longitude"], konum["adres"]);
            return Ok();
        });
    }

    // --- Profile, people ---------------------------------------------------------------------

    private int Kademe(JsonObject e) => e["ustPersonel"] == null ? 0 : 1 + Kademe(Employee((int)e["ustPersonel"]));

    private JsonObject Profile(JsonObject e, bool withPermissions)
    {
        var profile = new JsonObject
        {
            ["id"] = (int)e["id"],
            ["adSoyad"] = Name(e),
            ["sicil"] = (string)e["sicil"],
            ["isyeriAd"] = (string)e["isyeriAd"],
            ["unvanAd"] = (string)e["unvanAd"],
            ["ustPersonel"] = e["ustPersonel"]?.DeepClone(),
            ["kademe"] = Kademe(e),
            ["mesajAdet"] = Mine("mesajlar", e).Count(m => !(bool)m["isRead"])
        };
        if (withPermissions)
            profile["menuPermissions"] = new JsonArray(e["yetkiler"].AsObject().Select(p =>
                (JsonNode)new JsonObject { ["name"] = "PersonelProfil/Index#" + p.Key, ["permission"] = (int)p.Value }).ToArray());
        return profile;
    }

    private void MapPeople(RouteGroupBuilder api)
    {
        api.MapGet("/GetPersonelList", (HttpContext c) => Ok(new JsonArray(Rows("employees")
            .Where(e => (int)e["companyId"] == (int)Me(c)["companyId"]).Select(e => (JsonNode)Profile(e, false)).ToArray())));
        api.MapGet("/SearchPersonelByName/{text?}", (string text) => Ok(new JsonArray(Rows("employees")
            .Where(e => Name(e).Contains(text ?? "", StringComparison.CurrentCultureIgnoreCase))
            .OrderBy(Kademe).Select(e => (JsonNode)Profile(e, false)).ToArray())));
        foreach (var (route, table) in new[] { ("Nufus", "nufus"), ("Iletisim", "iletisim") })
            api.MapGet($"/GetPersonel{route}/{{personelId:int}}", (int personelId) =>
                Rows(table).FirstOrDefault(r => (int)r["personelId"] == personelId) is JsonObject record
                    ? Ok(record.DeepClone()) : Fail("Kayıt bulunamadı."));
        foreach (var (route, table) in new[] { ("Akraba", "akraba"), ("Cocuk", "cocuk"), ("Okul", "okul"), ("Dil", "dil"), ("Ilac", "ilac"), ("Ulasim", "ulasim") })
            api.MapGet($"/GetPersonel{route}/{{personelId:int}}", (int personelId) =>
                Ok(new JsonArray(Rows(table).Where(r => (int)r["personelId"] == personelId).Select(r => r.DeepClone()).ToArray())));
        api.MapGet("/GetBordroList/{personelId:int}", (int personelId) =>
            Ok(new JsonArray(Rows("bordrolar").Where(b => (int)b["personelId"] == personelId).OrderBy(b => (string)b["tarih"]).Select(Payslip).ToArray())));
        api.MapGet("/GetBordroBasimById/{id:int}", (int id) =>
        {
            if (Find("bordrolar", id) is not JsonObject bordro) return Fail("Bordro bulunamadı.");
            var details = bordro["details"].AsArray().Select(d => d.AsObject()).ToList();
            JsonArray Lines(string tip) => new(details.Where(d => (string)d["tip"] == tip).Select(d => (JsonNode)new JsonObject
            {
                ["ad"] = (string)d["ad"],
                ["saat"] = (decimal?)d["saat"] ?? 0,
                ["tutar"] = (decimal?)d["brut"] ?? 0
            }).ToArray());
            return Ok(new JsonObject
            {
                ["bordro"] = Payslip(bordro),
                ["isyeri"] = Find("isyerleri", (int)bordro["isyeriId"])?.DeepClone(),
                ["odenekList"] = Lines("Odenek"),
                ["kesintiList"] = Lines("Kesinti"),
                ["fazlaMesaiList"] = Lines("FazlaMesai"),
                ["calismaSaati"] = details.Where(d => (string)d["tip"] == "Puantaj").Sum(d => (decimal?)d["saat"] ?? 0)
            });
        });
    }

    private static JsonNode Payslip(JsonObject bordro)
    {
        var copy = bordro.DeepClone().AsObject();
        var id = (int)bordro["id"];
        foreach (var detail in copy["details"].AsArray()) detail["bordroId"] = id;
        return copy;
    }

    // --- Messages and approvals ---------------------------------------------------------------

    private void Message(int personelId, string type, string text, string link) => Table("mesajlar").Add(new JsonObject
    {
        ["id"] = NextId("mesajlar"),
        ["personelId"] = personelId,
        ["messageType"] = type,
        ["message"] = text,
        ["link"] = link,
        ["isRead"] = false,
        ["messageDate"] = Text(_today)
    });

    private int Approver(JsonObject e) => (int?)e["ustPersonel"] ?? (int)e["id"];

    /// <summary>Files an approval of a new request with its approver, who gets a timeline message.</summary>
    private void AskApproval(JsonObject me, string table, int recordId, string text, params (string Field, string Value)[] details)
    {
        var id = NextId("onaylar");
        Table("onaylar").Add(new JsonObject
        {
            ["id"] = id,
            ["onaylayanId"] = Approver(me),
            ["talepEdenId"] = (int)me["id"],
            ["kayit"] = table,
            ["recordId"] = recordId,
            ["status"] = 0,
            ["details"] = new JsonArray(details.Select(d => (JsonNode)new JsonObject { ["fieldName"] = d.Field, ["newValue"] = d.Value }).ToArray())
        });
        Message(Approver(me), "Onay", Name(me) + " " + text, "/Onay/Detay?aid=" + id);
    }

    private void MapMessages(RouteGroupBuilder api)
    {
        api.MapGet("/PersonelMesajlar", (HttpContext c) => Ok(new JsonArray(Mine("mesajlar", Me(c)).Select(m => m.DeepClone()).ToArray())));
        api.MapGet("/MesajSil/{id:int}", (HttpContext c, int id) =>
        {
            var mesaj = Mine("mesajlar", Me(c)).FirstOrDefault(m => (int)m["id"] == id);
            if (mesaj == null) return Fail("Mesaj bulunamadı.");
            Table("mesajlar").Remove(mesaj);
            return Ok();
        });
        api.MapGet("/OkunduYap/{type:int}", (HttpContext c, int type) =>
        {
            foreach (var mesaj in Mine("mesajlar", Me(c)).Where(m => (string)m["messageType"] == MessageTypes[type]))
                mesaj["isRead"] = true;
            return Ok();
        });
    }

    private void MapApprovals(RouteGroupBuilder api)
    {
        api.MapGet("/GetApprovalActionDetails/{id:int}", (HttpContext c, int id) =>
        {
            var onay = Find("onaylar", id);
            if (onay == null || (int)onay["onaylayanId"] != (int)Me(c)["id"]) return Fail("Onay bulunamadı.");
            if ((int)onay["status"] != 0) return Ok();
            var details = onay["details"].AsArray().Select((d, i) => (JsonNode)new JsonObject
            {
                ["id"] = i + 1,
                ["approvalActionId"] = id,
                ["fieldName"] = (string)d["fieldName"],
                ["newValue"] = (string)d["newValue"]
            });
            return Ok(new JsonArray(details.ToArray()));
        });
        api.MapPost("/OnayRed/", async (HttpContext c) =>
        {
            var body = await Body(c.Request);
            var onay = Find("onaylar", (int)body["approvalId"]);
            if (onay == null || (int)onay["onaylayanId"] != (int)Me(c)["id"]) return Fail("Onay bulunamadı.");
            if ((int)onay["status"] != 0) return Fail("Onaylanmış ya da Reddedilmiş Talep");
            var approved = string.Equals((string)body["didApprove"], "true", StringComparison.OrdinalIgnoreCase);
            onay["status"] = approved ? 1 : 2;
            var record = Find((string)onay["kayit"], (int)onay["recordId"]);
            if ((string)onay["kayit"] == "izinler") record["onayStatus"] = approved ? 4 : 3;
            else record["onayAciklama"] = approved ? "Onaylandı" : "Reddedildi";
            Message((int)onay["talepEdenId"], "DurumDegisikligi",
                ((string)onay["kayit"] == "izinler" ? "İzin" : "Fazla mesai") + " talebiniz " + (approved ? "onaylandı." : "reddedildi."), "/Talep/Gecmis");
            return Ok();
        });
    }

    // --- Leave --------------------------------------------------------------------------------

    private bool Holiday(DateTime day, out bool wholeDay)
    {
        var holiday = Rows("resmiTatiller").FirstOrDefault(h => (bool)h["recurring"]
            ? (int)h["month"] == day.Month && (int)h["day"] == day.Day
            : h["date"] != null && Date(h["date"]) == day);
        wholeDay = holiday != null && (bool)holiday["workHours"];
        return holiday != null;
    }

    private bool WorkDay(DateTime day) => day.DayOfWeek != DayOfWeek.Saturday && day.DayOfWeek != DayOfWeek.Sunday && !(Holiday(day, out var whole) && whole);

    /// <summary>Days a leave of this type takes from start to end, and the next working day after it.</summary>
    public (double Days, DateTime Return) CountDays(JsonObject tip, DateTime start, DateTime end, bool halfDay)
    {
        double days = 0;
        for (var day = start; day <= end; day = day.AddDays(1))
        {
            if (day.DayOfWeek == DayOfWeek.Saturday && !(bool)tip["cumartesiDahil"]) continue;
            if (day.DayOfWeek == DayOfWeek.Sunday && !(bool)tip["pazarDahil"]) continue;
            if (!(bool)tip["resmiTatilDahil"] && Holiday(day, out var wholeDay)) days += wholeDay ? 0 : 0.5;
            else days += 1;
        }
        if (halfDay && days > 0) days = 0.5;
        var back = end.AddDays(1);
        while (!WorkDay(back)) back = back.AddDays(1);
        return (days, back);
    }

    private IEnumerable<JsonObject> Leaves(JsonObject me, Func<JsonObject, bool> tip, bool decidedOnly = false) =>
        Mine("izinler", me).Where(l => tip(Find("izinTipleri", (int)l["tipId"])) && (int)l["onayStatus"] != 3 && (!decidedOnly || (int)l["onayStatus"] == 4));

    private static bool Special(JsonObject tip) => (bool?)tip["ozelIzinMi"] == true;
    private static bool Yearly(JsonObject tip) => (int)tip["tip"] == 1 && !Special(tip);

    private JsonObject Balance(JsonObject me)
    {
        var total = Mine("hakedisler", me).Sum(h => (double)h["hakedisGun"]);
        var used = Leaves(me, Yearly, true).Sum(l => (double)l["gun"]);
        var special = (double)me["ozelHakedis"];
        var specialUsed = Leaves(me, Special, true).Sum(l => (double)l["gun"]);
        return new JsonObject
        {
            ["toplam"] = total,
            ["kullanilan"] = Math.Min(used, total),
            ["extraKullanilan"] = Math.Max(0, used - total),
            ["kalan"] = total - used,
            ["ozelHakedisToplam"] = special,
            ["ozelHakedisKullanilan"] = specialUsed,
            ["ozelHakedisKalan"] = special - specialUsed
        };
    }

    /// <summary>Special entitlement left once pending requests are counted too.</summary>
    private double SpecialLeft(JsonObject me) => (double)me["ozelHakedis"] - Leaves(me, Special).Sum(l => (double)l["gun"]);

    private JsonNode WithType(JsonObject leave)
    {
        var copy = leave.DeepClone().AsObject();
        copy["izinTip"] = leave["tipId"] == null ? null : Find("izinTipleri", (int)leave["tipId"]).DeepClone();
        return copy;
    }

    private IResult SaveLeave(JsonObject me, JsonObject izin, bool checkSpecial)
    {
        var tip = Find("izinTipleri", (int?)izin["tipId"] ?? 0);
        if (tip == null || (int)tip["companyId"] != (int)me["companyId"]) return Fail("İzin tipi bulunamadı.");
        DateTime start = Date(izin["baslamaTarih"]), end = Date(izin["bitisTarih"]);
        var gun = (double?)izin["gun"] ?? 0;
        if (end < start || gun <= 0) return Fail("Hatalı tarih seçildi.");
        if (Mine("izinler", me).Any(l => (int)l["onayStatus"] != 3 && Date(l["baslamaTarih"]) <= end && start <= Date(l["bitisTarih"])))
            return Fail("Bu tarihlerde başka bir izniniz bulunmaktadır.");
        var balance = Balance(me);
        if (Special(tip) && gun > SpecialLeft(me))
            return Fail("Kalan özel hakedişiniz yetersiz.");
        if (checkSpecial && Yearly(tip) && SpecialLeft(me) > 0 && gun > SpecialLeft(me))
            return Fail("Talep kalan özel hakedişinizden fazla; iki talep olarak gönderiniz.");
        var ayar = Rows("ayarlarIzin").FirstOrDefault(a => (int)a["companyId"] == (int)me["companyId"]);
        if (Yearly(tip) && gun > (double)balance["kalan"] - Leaves(me, Yearly).Where(l => (int)l["onayStatus"] != 4).Sum(l => (double)l["gun"]) + ((double?)ayar?["eksiBakiyeDeger"] ?? 0))
            return Fail("Yetersiz izin bakiyesi.");
        var id = NextId("izinler");
        var approver = Employee(Approver(me));
        Table("izinler").Add(new JsonObject
        {
            ["id"] = id,
            ["companyId"] = (int)me["companyId"],
            ["personelId"] = (int)me["id"],
            ["tipId"] = (int)tip["id"],
            ["baslamaTarih"] = Text(start),
            ["bitisTarih"] = Text(end),
            ["iseBaslamaTarih"] = (string)izin["iseBaslamaTarih"],
            ["gun"] = gun,
            ["baslamaSaat"] = (string)izin["baslamaSaat"],
            ["bitisSaat"] = (string)izin["bitisSaat"],
            ["aciklama"] = (string)izin["aciklama"],
            ["onaySira"] = "1. Onay: " + Name(approver),
            ["onayStatus"] = 0
        });
        AskApproval(me, "izinler", id, $"{gun.ToString(CultureInfo.InvariantCulture)} gün {tip["ad"]} talep etti.",
            ("İzin Tipi", (string)tip["ad"]), ("Başlama Tarihi", Tr(start)), ("Bitiş Tarihi", Tr(end)),
            ("Gün", gun.ToString(CultureInfo.InvariantCulture)),
            ("Saat", string.IsNullOrEmpty((string)izin["baslamaSaat"]) ? "-" : izin["baslamaSaat"] + " - " + izin["bitisSaat"]),
            ("Açıklama", (string)izin["aciklama"] ?? ""));
        return Ok();
    }

    private void MapLeaves(RouteGroupBuilder api)
    {
        api.MapGet("/GetIzinInfo", (HttpContext c) =>
        {
            var me = Me(c);
            var info = Balance(me);
            info["izinTipList"] = new JsonArray(Rows("izinTipleri").Where(t => (int)t["companyId"] == (int)me["companyId"] && (bool)t["personelGorsunMu"])
                .Select(t => t.DeepClone()).ToArray());
            info["offDays"] = Table("resmiTatiller").DeepClone();
            info["ayarlarIzin"] = Rows("ayarlarIzin").FirstOrDefault(a => (int)a["companyId"] == (int)me["companyId"])?.DeepClone();
            return Ok(info);
        });
        api.MapPost("/GunHesapla/", async (HttpContext c) =>
        {
            var dto = await Body(c.Request);
            var tip = Find("izinTipleri", (int)dto["mobileIzinTip"]);
            if (tip == null) return Fail("İzin tipi bulunamadı.");
            DateTime start = Date(dto["baslamaTarihi"]), end = Date(dto["bitisTarihi"]);
            if (end < start) return Fail("Hatalı tarih seçildi.");
            var (days, back) = CountDays(tip, start, end, (bool?)dto["yarimGun"] == true);
            return Ok(new JsonObject { ["gun"] = days, ["iseBaslamaTarihi"] = Text(back) });
        });
        // Block bodies: an expression-bodied async lambda on HttpContext would bind as a RequestDelegate
        // and drop the answer.
        api.MapPost("/IzinKaydet/", async (HttpContext c) => { return SaveLeave(Me(c), await Body(c.Request), false); });
        api.MapPost("/IzinKaydetOzelKontrol/", async (HttpContext c) => { return SaveLeave(Me(c), await Body(c.Request), true); });
        api.MapPost("/GetKalanOzelHakedis/", (HttpContext c) => Ok(SpecialLeft(Me(c))));
        api.MapGet("/GetGecmisIzinler", (HttpContext c) =>
        {
            var me = Me(c);
            var rows = Mine("izinler", me).Where(l => (int)l["onayStatus"] >= 3).Select(WithType)
                .Concat(Mine("hakedisler", me).Select(h => (JsonNode)new JsonObject { ["baslamaTarih"] = (string)h["baslamaTarih"], ["hakedisGun"] = (double)h["hakedisGun"] }));
            return Ok(new JsonArray(rows.ToArray()));
        });
        api.MapGet("/GetOnaydaIzinler", (HttpContext c) =>
            Ok(new JsonArray(Mine("izinler", Me(c)).Where(l => (int)l["onayStatus"] < 3).Select(WithType).ToArray())));
    }

    // --- Overtime -----------------------------------------------------------------------------

    private void MapOvertime(RouteGroupBuilder api)
    {
        api.MapGet("/GetFazlaMesaiInfo", () =>
        {
            var dates = new JsonObject();
            for (var day = _today.AddDays(-6); day <= _today; day = day.AddDays(1))
                dates[Tr(day)] = day.ToString("dddd", new CultureInfo("tr-TR"));
            return Ok(new JsonObject { ["selectableDates"] = dates });
        });
        api.MapPost("/FazlaMesaiTalep/", async (HttpContext c) =>
        {
            var me = Me(c);
            var talep = await Body(c.Request);
            if (string.IsNullOrWhiteSpace((string)talep["aciklama"])) return Fail("Açıklama Boş Geçilemez");
            DateTime start = Date(talep["baslamaTarihi"]), end = Date(talep["bitisTarihi"]);
            if (end < start || end > start.AddDays(1)) return Fail("Hatalı Tarih Seçildi");
            var hours = (decimal)(end.Add(Hour(talep["bitisSaati"])) - start.Add(Hour(talep["baslamaSaati"]))).TotalHours;
            if (hours <= 0) return Fail("Hatalı Saat Seçildi");
            var id = NextId("fazlaMesailer");
            Table("fazlaMesailer").Add(new JsonObject
            {
                ["id"] = id,
                ["companyId"] = (int)me["companyId"],
                ["personelId"] = (int)me["id"],
                ["baslamaTarihi"] = Text(start),
                ["bitisTarihi"] = Text(end),
                ["baslamaSaati"] = (string)talep["baslamaSaati"],
                ["bitisSaati"] = (string)talep["bitisSaati"],
                ["toplamSaat"] = hours,
                ["aciklama"] = (string)talep["aciklama"],
                ["onayAciklama"] = "Onayda Bekliyor"
            });
            AskApproval(me, "fazlaMesailer", id, $"{hours.ToString(CultureInfo.InvariantCulture)} saat fazla mesai talep etti.",
                ("Başlama", Tr(start) + " " + talep["baslamaSaati"]), ("Bitiş", Tr(end) + " " + talep["bitisSaati"]),
                ("Toplam Saat", hours.ToString(CultureInfo.InvariantCulture)), ("Açıklama", (string)talep["aciklama"]));
            return Ok();
        });
        api.MapGet("/GetGecmisFazlaMesailer", (HttpContext c) =>
            Ok(new JsonArray(Mine("fazlaMesailer", Me(c)).Where(f => (string)f["onayAciklama"] != "Onayda Bekliyor").Select(f => f.DeepClone()).ToArray())));
        api.MapGet("/GetOnaydaFazlaMesailerList", (HttpContext c) =>
            Ok(new JsonArray(Mine("fazlaMesailer", Me(c)).Where(f => (string)f["onayAciklama"] == "Onayda Bekliyor").Select(f => f.DeepClone()).ToArray())));
    }

    // --- Documents ----------------------------------------------------------------------------

    private JsonNode DocumentRequest(JsonObject talep)
    {
        var copy = talep.DeepClone().AsObject();
        var e = Employee((int)talep["personelId"]);
        copy["personel"] = new JsonObject { ["id"] = (int)e["id"], ["ad"] = (string)e["ad"], ["soyad"] = (string)e["soyad"], ["sicil"] = (string)e["sicil"], ["email"] = (string)e["email"] };
        copy["belgeTanim"] = Find("belgeTanimlari", (int)talep["belgeTanimId"])?.DeepClone();
        return copy;
    }

    private void MapDocuments(RouteGroupBuilder api)
    {
        api.MapGet("/GetBelgeList/{personelId:int}", (int personelId) =>
            Ok(new JsonArray(Rows("belgeTanimlari").Where(b => (int)b["companyId"] == (int)Employee(personelId)["companyId"]).Select(b => b.DeepClone()).ToArray())));
        api.MapPost("/MobilBelgeTalep/", async (HttpContext c) =>
        {
            var me = Me(c);
            var talep = await Body(c.Request);
            var tanim = Find("belgeTanimlari", (int)talep["belgeTanimId"]);
            if (tanim == null) return Fail("Belge bulunamadı.");
            if ((int)talep["belgeAdedi"] <= 0) return Fail("Adet en az 1 olmalıdır.");
            var id = NextId("belgeTalepleri");
            Table("belgeTalepleri").Add(new JsonObject
            {
                ["id"] = id,
                ["personelId"] = (int)me["id"],
                ["belgeTanimId"] = (int)tanim["id"],
                ["belgeAdi"] = (string)tanim["ad"],
                ["belgeAdedi"] = (int)talep["belgeAdedi"],
                ["aciklama"] = (string)talep["aciklama"],
                ["talepTarihi"] = Text(_today),
                ["requestStatu"] = 0
            });
            Message(Approver(me), "Belge", $"{Name(me)} {talep["belgeAdedi"]} adet {tanim["ad"]} talep etti.", "/Belge/Talep?aid=" + id);
            return Ok();
        });
        api.MapGet("/GetBelgeTalep/{id:int}", (int id) =>
            Find("belgeTalepleri", id) is JsonObject talep ? Ok(DocumentRequest(talep)) : Fail("Belge talebi bulunamadı."));
        api.MapPost("/BelgeOnaylaReddet/", async (HttpContext c) =>
        {
            var body = await Body(c.Request);
            var talep = Find("belgeTalepleri", (int)body["id"]);
            if (talep == null || Approver(Employee((int)talep["personelId"])) != (int)Me(c)["id"]) return Fail("Belge talebi bulunamadı.");
            if ((int)talep["requestStatu"] != 0) return Fail("Onaylanmış ya da Reddedilmiş Talep");
            var approved = (string)body["requestStatu"] == "Approved";
            talep["requestStatu"] = approved ? 1 : 2;
            talep["note"] = (string)body["note"];
            Message((int)talep["personelId"], "DurumDegisikligi", $"{talep["belgeAdi"]} talebiniz " + (approved ? "onaylandı." : "reddedildi."), "/Belge/Liste");
            return Ok();
        });
    }

    // --- Reports, events ----------------------------------------------------------------------

    private JsonObject Demographics()
    {
        var series = new[] { ("Cinsiyet", "cinsiyet"), ("Yaka", "yaka"), ("Medeni Durum", "medeniDurum"), ("Askerlik", "askerlik") }.Select(s => (JsonNode)new JsonObject
        {
            ["name"] = s.Item1,
            ["data"] = new JsonArray(Rows("employees").GroupBy(e => (string)e[s.Item2]).Select(g => (JsonNode)new JsonObject
            {
                ["name"] = g.Key,
                ["y"] = g.Count(),
                ["color"] = (string)_data["renkler"][g.Key]
            }).ToArray())
        });
        return new JsonObject { ["categories"] = new JsonArray("Cinsiyet", "Yaka", "Medeni Durum", "Askerlik"), ["series"] = new JsonArray(series.ToArray()) };
    }

    /// <summary>The next 30 days' birthdays, work anniversaries and seeded events.</summary>
    private IEnumerable<JsonNode> Events()
    {
        DateTime Next(DateTime date)
        {
            var next = new DateTime(_today.Year, date.Month, date.Day);
            return next < _today ? next.AddYears(1) : next;
        }
        JsonNode Event(DateTime date, string title, string text, string tip) =>
            new JsonObject { ["tarih"] = Text(date), ["baslik"] = title, ["aciklama"] = text, ["tip"] = tip };
        var all = Rows("employees").SelectMany(e => new[]
        {
            (Next(Date(e["dogumTarihi"])), Event(Next(Date(e["dogumTarihi"])), "Doğum Günü", Name(e) + " doğum gününü kutluyor.", "DogumGunu")),
            (Next(Date(e["iseBaslamaTarihi"])), Event(Next(Date(e["iseBaslamaTarihi"])), "İş Yıldönümü",
                $"{Name(e)} aramızda {Next(Date(e["iseBaslamaTarihi"])).Year - Date(e["iseBaslamaTarihi"]).Year}. yılını dolduruyor.", "IsYildonumu"))
        }).Concat(Rows("etkinlikler").Select(e => (Date(e["tarih"]), e.DeepClone())));
        return all.Where(e => e.Item1 >= _today && e.Item1 <= _today.AddDays(30)).Select(e => e.Item2);
    }
}
