// Part of the stand-in for the marketplace server: the data it keeps in memory and the rules of
// each call. Answers are XML in the shape of the client's models, or a Retval.
using System.Globalization;
using System.Xml.Linq;

namespace TalneRiaServer
{
    public class Store
    {
        // Model/RetvalType.cs, Models/Enums.cs, Model/Base/EntityType.cs of the client.
        const int INFO = 1, SUCCESS = 2, FAIL = 4, ERROR = 16;
        const int EDIT_AWAITED = 1, EDIT_CONFIRMED = 4;
        const int JOB_APPROVED = 2, JOB_EXPIRED = 4;
        const int DEAL_PROPOSED = 1, DEAL_CONFIRMED = 2, DEAL_DECLINED = 4;
        const int NOTIF_UNREAD = 2, NOTIF_DEAL_PROPOSE = 1;
        const string DATE = "yyyy-MM-dd HH:mm:ss";
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        class User
        {
            public int Id, Status;
            public bool Company;
            public string Pass, Photo = "";
            public Dictionary<string, string> Fields = new();
        }
        class Job { public int Id, CompId, Days, State; public DateTime Published; public Dictionary<string, string> Fields = new(); }
        class Sub { public int Uid, Mid, Type, Days; public DateTime Start; }
        class Settings { public int Uid; public string Device = ""; public int[] Values = { 50, 50, 50, 1, 1, 1 }; public double Lat, Lng; }
        class Flags { public int Uid, Visited, LastEula; }
        class Ad { public int Id, Uid; public double[] A, B; public DateTime Pickup; public string Title, Price, Desc; }
        class Deal { public int Id, AdId, By, Owner, State; public string Token; }
        class Release { public int AppId, Specs, Version; public string Name; }

        static readonly string[] UserFields = { "Nick", "Email", "Bio", "Phone", "Ico", "ContactPhone", "ContactPerson", "ContactEmail",
            "PrimaryContactPerson", "PrimaryContactPhone", "PrimaryContactEmail", "Country", "Province", "Region" };
        // change/add parameter -> User element
        static readonly (string Par, string Field)[] ChangeFields = { ("nick", "Nick"), ("bio", "Bio"), ("ico", "Ico"),
            ("contactperson", "ContactPerson"), ("contactphone", "ContactPhone"), ("contactemail", "ContactEmail"),
            ("acontactperson", "PrimaryContactPerson"), ("acontactphone", "PrimaryContactPhone"), ("acontactemail", "PrimaryContactEmail"),
            ("country", "Country"), ("province", "Province"), ("region", "Region") };
        static readonly string[] JobFields = { "title", "bio", "place", "b", "c", "d", "e", "prof" };
        static readonly string[] SettingsValues = { "adradius", "jobradius", "compradius", "newad", "newcompany", "newjob" };

        readonly object Lock = new();
        readonly List<User> Users = new();
        readonly List<Job> Jobs = new();
        readonly List<Sub> Subs = new();
        readonly List<Settings> SettingsList = new();
        readonly List<Flags> FlagsList = new();
        readonly List<Ad> Ads = new();
        readonly List<Deal> Deals = new();
        readonly List<XElement> Notifications = new();
        readonly List<XElement> Changes = new();
        readonly List<(string Level, string Message)> Logs = new();
        readonly Dictionary<string, byte[]> Files = new();
        readonly List<Release> Releases;
        int NextId = 1;

        public Store(string releasesFile)
        {
            Releases = File.ReadAllLines(releasesFile)
                .Where(l => l.Trim().Length > 0 && !l.StartsWith("#"))
                .Select(l => l.Split(','))
                .Select(p => new Release { AppId = int.Parse(p[0]), Specs = int.Parse(p[1]), Version = int.Parse(p[2]), Name = p[3].Trim() })
                .ToList();
        }

        /// <summary>
        /// Answers a GET call "module/function"; par reads a query parameter ("" when missing).
        /// </summary>
        public object Call(string call, Func<string, string> par)
        {
            lock (Lock)
            {
                try
                {
                    return Dispatch(call, par);
                }
                catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is IndexOutOfRangeException)
                {
                    return Retval(ERROR, "Chybný parametr: " + ex.Message);
                }
            }
        }

        object Dispatch(string call, Func<string, string> par)
        {
            int Int(string name) => int.Parse(par(name), Inv);
            switch (call)
            {
                case "log/aloha": return "Aloha!";
                case "log/test": return $"{Logs.Count} log entries" + (Logs.Count > 0 ? $", last [{Logs[^1].Level}] {Logs[^1].Message}" : "");
                case "log/debug": case "log/error": case "log/fatal": case "log/fakup":
                    Logs.Add((call.Substring(4), par("msg")));
                    return new XElement("Log", new XAttribute("id", Logs.Count), new XElement("Message", par("msg")));

                case "user/register": return Register(par);
                case "user/login":
                {
                    var user = ByEmail(par("email"));
                    if (user == null || user.Pass != par("pass")) return Retval(FAIL, "Nesprávný e-mail nebo heslo");
                    return UserXml(user);
                }
                case "user/detail": return UserById(Int("id")) is User u ? UserXml(u) : Retval(ERROR, "Uživatel neexistuje");
                case "user/stats":
                    return new XElement("User", new XElement("UserCount", Users.Count(x => !x.Company)),
                        new XElement("CompanyCount", Users.Count(x => x.Company)));
                case "user/resetpass":
                    // The mail itself is sent by the real server.
                    return ByEmail(par("email")) == null ? Retval(FAIL, "E-mail není registrován")
                        : Retval(INFO, "Odkaz pro obnovení hesla byl odeslán na " + par("email"));

                case "change/add": return ChangeAdd(par, Int("eid"));

                case "jobs/add": return JobSave(par, null, Int("compid"), Int("days"));
                case "jobs/update": return JobById(Int("jid")) is Job old ? JobSave(par, old, Int("compid"), 0) : Retval(ERROR, "Inzerce neexistuje");
                case "jobs/delete":
                {
                    var job = JobById(Int("jid"));
                    if (job == null || job.CompId != Int("uid")) return Retval(ERROR, "Inzerce neexistuje");
                    Jobs.Remove(job);
                    return Retval(SUCCESS, "Inzerce smazána");
                }
                case "jobs/stats":
                {
                    var own = Jobs.Where(j => j.CompId == Int("uid")).ToList();
                    return new XElement("Job", new XElement("pcount", own.Count), new XElement("acount", own.Count(j => JobState(j) == JOB_APPROVED)));
                }
                case "jobs/list": return new XElement("Jobs", Jobs.Where(j => j.CompId == Int("uid")).Select(JobXml));
                case "jobs/detail": return JobById(Int("jid")) is Job job1 ? JobXml(job1) : Retval(ERROR, "Inzerce neexistuje");
                case "jobs/validjobs": return new XElement("Jobs", Jobs.Where(j => JobState(j) == JOB_APPROVED).Select(JobXml));

                case "subs/detail":
                {
                    var days = Subs.Where(s => s.Uid == Int("uid") && s.Mid == Int("mid") && s.Type == Int("type")).Sum(s => s.Days);
                    return new XElement("Subscription", new XElement("Days", days), new XElement("Sum", RemainingDays(Int("uid"), Int("type"))));
                }
                case "subs/sum": return new XElement("Subscription", new XElement("Days", 0), new XElement("Sum", RemainingDays(Int("uid"), Int("type"))));

                case "settings/detail":
                {
                    var s = SettingsOf(Int("uid"));
                    if (s == null) return Retval(ERROR, "Uživatel neexistuje");
                    s.Lat = double.Parse(par("lat"), Inv);
                    s.Lng = double.Parse(par("lng"), Inv);
                    return SettingsXml(s);
                }
                case "settings/update":
                {
                    var s = SettingsOf(Int("uid"));
                    if (s == null) return Retval(ERROR, "Uživatel neexistuje");
                    s.Device = par("device");
                    s.Values = SettingsValues.Select(Int).ToArray();
                    return SettingsXml(s);
                }
                case "settings/bydevice":
                {
                    var s = SettingsList.FirstOrDefault(x => x.Device.Length > 0 && x.Device == par("device"));
                    return s == null ? Retval(ERROR, "Zařízení není přiřazeno") : SettingsXml(s);
                }

                case "flags/detail": case "flags/update":
                {
                    if (UserById(Int("uid")) == null) return Retval(ERROR, "Uživatel neexistuje");
                    var f = FlagsList.FirstOrDefault(x => x.Uid == Int("uid"));
                    if (f == null) FlagsList.Add(f = new Flags { Uid = Int("uid") });
                    if (call == "flags/update") { f.LastEula = Int("lasteula"); f.Visited = Int("visited"); }
                    return new XElement("Flags", new XAttribute("id", f.Uid), new XElement("Uid", f.Uid),
                        new XElement("Visited", f.Visited), new XElement("LastEula", f.LastEula));
                }

                case "version/latest":
                {
                    var r = Releases.Where(x => x.AppId == Int("appid") && x.Specs == Int("specs")).OrderBy(x => x.Version).LastOrDefault();
                    if (r == null) return Retval(ERROR, "Žádná verze pro tuto aplikaci");
                    return new XElement("Version", new XAttribute("id", Releases.IndexOf(r) + 1), new XElement("appid", r.AppId),
                        new XElement("version", r.Version), new XElement("name", r.Name), new XElement("specs", r.Specs));
                }

                case "ad/inrange":
                {
                    var here = Point(par("here"));
                    var radiusKm = double.Parse(par("radius"), Inv) / 1000;
                    return new XElement("Ads", Ads.Where(a => Km(here, a.A) <= radiusKm).Select(a => AdXml(a, here)));
                }
                case "ad/detail": return AdById(Int("id")) is Ad ad1 ? AdXml(ad1, null) : Retval(ERROR, "Inzerát neexistuje");
                case "ad/add":
                {
                    if (UserById(Int("uid")) == null) return Retval(ERROR, "Uživatel neexistuje");
                    var ad = new Ad { Id = NextId++, Uid = Int("uid") };
                    Ads.Add(ad);
                    return AdSave(ad, par);
                }
                case "ad/update": return AdById(Int("id")) is Ad ad2 ? AdSave(ad2, par) : Retval(ERROR, "Inzerát neexistuje");
                case "ad/propose":
                {
                    var ad = AdById(Int("eid"));
                    var by = UserById(Int("by"));
                    if (ad == null || by == null) return Retval(ERROR, "Inzerát nebo uživatel neexistuje");
                    var deal = new Deal { Id = NextId++, AdId = ad.Id, By = by.Id, Owner = ad.Uid, State = DEAL_PROPOSED, Token = Guid.NewGuid().ToString("N") };
                    Deals.Add(deal);
                    Notifications.Add(new XElement("Notification", new XAttribute("id", NextId++),
                        new XElement("Created", DateTime.Now.ToString(DATE, Inv)), new XElement("Title", "Nová nabídka"),
                        new XElement("Message", $"{by.Fields["Nick"]} nabízí odvoz: {ad.Title}"), new XElement("Type", NOTIF_DEAL_PROPOSE),
                        new XElement("State", NOTIF_UNREAD), new XElement("Pars", $"proposer;{by.Id};ad;{ad.Id};token;{deal.Token}"),
                        new XElement("Uid", ad.Uid)));
                    return DealXml(deal);
                }
                case "ad/confirm": case "ad/decline":
                {
                    var deal = Deals.FirstOrDefault(d => d.Token == par("token"));
                    if (deal == null) return Retval(ERROR, "Neplatný token");
                    deal.State = call == "ad/confirm" ? DEAL_CONFIRMED : DEAL_DECLINED;
                    return DealXml(deal);
                }
                case "ad/remove":
                {
                    var ad = AdById(Int("aid"));
                    if (ad == null || !Deals.Any(d => d.AdId == ad.Id && d.Token == par("token"))) return Retval(ERROR, "Inzerát nelze odstranit");
                    Ads.Remove(ad);
                    return Retval(SUCCESS, "Inzerát odstraněn");
                }
                case "deal/exists":
                {
                    var exists = Deals.Any(d => d.By == Int("tookby") && d.Owner == Int("placedby") && Int("type") == 2);
                    return new XElement("Deal", new XElement("Exists", exists ? 1 : 0));
                }
            }
            return Retval(ERROR, "Neznámé volání " + call);
        }

        /// <summary>
        /// user/image: stores the upload at dirpath/filename and makes it the user's Photo.
        /// </summary>
        public object UserImage(string id, string dirpath, string filename, byte[] data)
        {
            lock (Lock)
            {
                var user = int.TryParse(id, out var uid) ? UserById(uid) : null;
                if (user == null || string.IsNullOrEmpty(filename) || data.Length == 0) return Retval(ERROR, "Obrázek nelze uložit");
                user.Photo = dirpath.Trim('/') + "/" + filename;
                Files[user.Photo] = data;
                return Retval(SUCCESS, "Obrázek uložen");
            }
        }

        public byte[] GetFile(string path)
        {
            lock (Lock) return Files.TryGetValue(path, out var data) ? data : null;
        }

        /// <summary>
        /// A payment, which the real server's billing records. Nothing over HTTP calls this: a
        /// subscription is unpaid unless a test of its own sets it here.
        /// </summary>
        public void Pay(int uid, int mid, int type, int days)
        {
            lock (Lock) Subs.Add(new Sub { Uid = uid, Mid = mid, Type = type, Days = days, Start = DateTime.Now });
        }

        /// <summary>
        /// The notifications kept for a user, as the real server sends them.
        /// </summary>
        public XElement NotificationsOf(int uid)
        {
            lock (Lock) return new XElement("Notifications", Notifications.Where(n => (int)n.Element("Uid") == uid));
        }

        object Register(Func<string, string> par)
        {
            if (par("email").Length == 0 || par("pass").Length == 0) return Retval(ERROR, "Chybí e-mail nebo heslo");
            if (ByEmail(par("email")) != null) return Retval(FAIL, "E-mail je již registrován");
            var company = par("company") == "1";
            var user = new User { Id = NextId++, Company = company, Pass = par("pass"), Status = company ? EDIT_AWAITED : 0 };
            user.Fields["Nick"] = par("nick");
            user.Fields["Email"] = par("email");
            Users.Add(user);
            return UserXml(user);
        }

        object ChangeAdd(Func<string, string> par, int eid)
        {
            var user = UserById(eid);
            if (user == null) return Retval(ERROR, "Uživatel neexistuje");
            foreach (var (p, field) in ChangeFields)
                user.Fields[field] = par(p);
            // The review desk is not part of this client: the change is approved at once.
            user.Status = EDIT_CONFIRMED;
            var change = new XElement("Change", new XAttribute("id", Changes.Count + 1), new XElement("Done", 1));
            Changes.Add(change);
            return change;
        }

        object JobSave(Func<string, string> par, Job job, int compid, int days)
        {
            var comp = UserById(compid);
            if (comp == null || !comp.Company || comp.Status != EDIT_CONFIRMED) return Retval(ERROR, "Firma není schválena");
            if (job != null && job.CompId != compid) return Retval(ERROR, "Inzerce patří jiné firmě");
            if (job == null)
                Jobs.Add(job = new Job { Id = NextId++, CompId = compid, Days = days, State = JOB_APPROVED, Published = DateTime.Now });
            foreach (var f in JobFields)
                job.Fields[f] = par(f);
            return JobXml(job);
        }

        object AdSave(Ad ad, Func<string, string> par)
        {
            ad.A = Point(par("a"));
            ad.B = Point(par("b"));
            ad.Title = par("title");
            ad.Pickup = new DateTime(1970, 1, 1).AddSeconds(long.Parse(par("pickup"), Inv));
            ad.Price = par("price");
            ad.Desc = par("desc");
            return AdXml(ad, null);
        }

        User ByEmail(string email) => Users.FirstOrDefault(u => string.Equals(u.Fields["Email"], email, StringComparison.OrdinalIgnoreCase));
        User UserById(int id) => Users.FirstOrDefault(u => u.Id == id);
        Job JobById(int id) => Jobs.FirstOrDefault(j => j.Id == id);
        Ad AdById(int id) => Ads.FirstOrDefault(a => a.Id == id);

        Settings SettingsOf(int uid)
        {
            if (UserById(uid) == null) return null;
            var s = SettingsList.FirstOrDefault(x => x.Uid == uid);
            if (s == null) SettingsList.Add(s = new Settings { Uid = uid });
            return s;
        }

        static int JobState(Job job) => job.State == JOB_APPROVED && DateTime.Now > job.Published.AddDays(job.Days) ? JOB_EXPIRED : job.State;

        int RemainingDays(int uid, int type) =>
            Subs.Where(s => s.Uid == uid && s.Type == type).Sum(s => Math.Max(0, (int)Math.Ceiling((s.Start.AddDays(s.Days) - DateTime.Now).TotalDays)));

        static double[] Point(string text) => text.Split(',').Select(x => double.Parse(x, Inv)).ToArray();

        static string Num(double value) => value.ToString("0.###", Inv);

        /// <summary>
        /// Great-circle distance in km between two lat,lng points.
        /// </summary>
        static double Km(double[] p, double[] q)
        {
            double Rad(double deg) => deg * Math.PI / 180;
            var a = Math.Pow(Math.Sin(Rad(q[0] - p[0]) / 2), 2) + Math.Cos(Rad(p[0])) * Math.Cos(Rad(q[0])) * Math.Pow(Math.Sin(Rad(q[1] - p[1]) / 2), 2);
            return 6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        static XElement Retval(int type, string message) =>
            new XElement("Retval", new XElement("Type", type), new XElement("Message", message));

        static XElement UserXml(User u) =>
            new XElement("User", new XAttribute("id", u.Id),
                UserFields.Where(u.Fields.ContainsKey).Select(f => new XElement(f, u.Fields[f])),
                new XElement("Photo", u.Photo), new XElement("Company", u.Company ? 1 : 0), new XElement("Status", u.Status));

        static XElement JobXml(Job j) =>
            new XElement("Job", new XAttribute("id", j.Id), new XElement("compid", j.CompId), new XElement("days", j.Days),
                new XElement("published", j.Published.ToString(DATE, Inv)), new XElement("state", JobState(j)),
                JobFields.Select(f => new XElement(f, j.Fields[f])));

        static XElement SettingsXml(Settings s) =>
            new XElement("Settings", new XAttribute("id", s.Uid),
                new XElement("Basics", new XElement("Uid", s.Uid), new XElement("PrimaryDevice", s.Device)),
                new XElement("Parameters", new XElement("AdRadius", s.Values[0]), new XElement("JobRadius", s.Values[1]), new XElement("CompRadius", s.Values[2])),
                new XElement("Flags", new XElement("NewAd", s.Values[3]), new XElement("NewCompany", s.Values[4]), new XElement("NewJob", s.Values[5])),
                new XElement("LastLocation", new XElement("Latitude", Num(s.Lat)), new XElement("Longitude", Num(s.Lng))));

        XElement AdXml(Ad a, double[] here) =>
            new XElement("Ad", new XAttribute("id", a.Id), new XAttribute("uid", a.Uid), new XElement("Title", a.Title),
                new XElement("HowFar", Num(here == null ? 0 : Km(here, a.A))), new XElement("Distance", Num(Km(a.A, a.B))),
                new XElement("User", UserById(a.Uid)?.Fields["Nick"]), new XElement("Price", a.Price),
                new XElement("Pickup", a.Pickup.ToString(DATE, Inv)), new XElement("From", $"{Num(a.A[0])},{Num(a.A[1])}"),
                new XElement("To", $"{Num(a.B[0])},{Num(a.B[1])}"), new XElement("Desc", a.Desc),
                new XElement("FromLat", Num(a.A[0])), new XElement("FromLong", Num(a.A[1])), new XElement("ToLat", Num(a.B[0])), new XElement("ToLong", Num(a.B[1])));

        XElement DealXml(Deal d) =>
            new XElement("Deal", new XAttribute("id", d.Id),
                new XElement("Publisher", new XAttribute("id", d.Owner), UserById(d.Owner)?.Fields["Nick"]),
                new XElement("Taker", new XAttribute("id", d.By), UserById(d.By)?.Fields["Nick"]),
                new XElement("Exists", 1), new XElement("State", d.State));
    }
}
