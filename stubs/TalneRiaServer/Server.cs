// Part of the stand-in for the marketplace server: the HTTP side, which hands each call to Store.
using System.Xml.Linq;

namespace TalneRiaServer
{
    public static class Server
    {
        public static WebApplication Create(string url, Store store)
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            var app = builder.Build();
            app.Urls.Add(url);

            app.MapGet("/talneria/api/v1/{module}/{function}", (string module, string function, HttpRequest req) =>
                Answer(store.Call(module + "/" + function, name => req.Query[name].ToString())));

            app.MapPost("/talneria/api/v1/user/image", async (HttpRequest req) =>
            {
                var form = await req.ReadFormAsync();
                var image = form.Files["image"];
                using var data = new MemoryStream();
                if (image != null)
                    await image.CopyToAsync(data);
                return Answer(store.UserImage(form["id"], form["dirpath"], form["filename"], data.ToArray()));
            }).DisableAntiforgery();

            app.MapGet("/files/{**path}", (string path) =>
            {
                var data = store.GetFile(path);
                return data == null ? Results.NotFound() : Results.Bytes(data, "application/octet-stream");
            });

            return app;
        }

        static IResult Answer(object answer)
        {
            return answer is XElement xml
                ? Results.Text(xml.ToString(SaveOptions.DisableFormatting), "application/xml; charset=utf-8")
                : Results.Text((string)answer, "text/plain; charset=utf-8");
        }
    }
}
