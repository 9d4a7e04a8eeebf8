using System.Linq;
using Android.Host;
using ru.az.Terminal.Transport;
using Xunit;

namespace TermDroid.Tests
{
    /// <summary>One server stand-in on a free loopback port for every test in the "WmsServer" collection.</summary>
    public class ServerFixture : System.IDisposable
    {
        public readonly WmsServer.Server Server = new WmsServer.Server();

        public ServerFixture()
        {
            // Port 0 makes Start probe for a free port, and the Url it sets carries that port.
            Server.Start(0);
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    [CollectionDefinition("WmsServer")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }

    [Collection("WmsServer")]
    public class ConnectionTests : System.IDisposable
    {
        private static readonly Android.Content.Context ctx = Android.App.Application.Context;
        private readonly string url;

        public ConnectionTests(ServerFixture fixture)
        {
            url = fixture.Server.Url;
            // Device.Lines is static and shared, so it is cleared here for each test to count only
            // its own lines.
            Device.Lines.Clear();
        }

        public void Dispose()
        {
            // Runs after every test, even a failed one; LogoffForgetsSession shows that a second
            // logoff adds no output line.
            Connection.logoff(ctx);
        }

        private static bool exec(string code, out Envelope env, params string[] pairs)
        {
            MethodPart method = new MethodPart();
            method.setFacadeCode(code);
            ParamsPart data = new ParamsPart();
            // pairs alternate name and value: "CELL","A1","QTY","2.5" sets CELL=A1 and QTY=2.5.
            for (int i = 0; i < pairs.Length; i += 2)
                data.setParam(pairs[i], pairs[i + 1]);
            env = new Envelope();
            env.setPart("method", method);
            env.setPart("data", data);
            // ExecGivesFormAndResponse checks that the reply envelope still holds this same
            // context.
            env.Context = ctx;
            return Connection.exec(ref env);
        }

        private static void assertShown(string text)
        {
            Assert.Contains(Device.Lines, l => l.Contains("Внимание!") && l.Contains(text));
        }

        [Fact]
        public void FailedLoginShowsMessage()
        {
            Envelope env;
            Assert.False(Connection.login(ctx, url, "admin", "2"));
            assertShown("Неверное имя пользователя или пароль");
            Assert.False(Connection.login(ctx, url, "", ""));
            Assert.False(Connection.login(ctx, url.Replace("/app/", "/none/"), "admin", "1"));
            Assert.Equal(3, Device.Lines.Count);
            // No login succeeded, so there is no session and exec fails.
            Assert.False(exec("MAINFORM", out env));
        }

        [Fact]
        public void ExecGivesFormAndResponse()
        {
            Envelope env;
            Connection.login(ctx, url, "oper", "123");
            Assert.True(exec("SHOW", out env, "CELL", "A1", "QTY", "2.5"));
            Form form = (Form)env.getPart("form");
            Assert.Equal("Получено", form.getLabel());
            Assert.Equal("A1", form.getControls().First(c => c.getCode() == "CELL").getData());
            Assert.Equal("2.5", form.getControls().First(c => c.getCode() == "QTY").getData());
            MethodObject obj = ((ResponsePart)env.getPart("response")).getObject();
            Assert.Equal("DOC", obj.getObjClassCode());
            Assert.Equal("7", obj.getObjCode().ToString());
            Assert.Same(ctx, env.Context);
        }

        [Fact]
        public void ExceptionIsLeftToCaller()
        {
            Envelope env;
            Connection.login(ctx, url, "oper", "123");
            // An unknown facade code gets an UNKNOWN exception, which stays in env.
            Assert.False(exec("NOPE", out env));
            Assert.Equal("UNKNOWN", ((ExceptionPart)env.getPart("exception")).getCode());
            Assert.True(exec("EXCFORM", out env));
            // BOX is rejected as empty only because the form kept from the EXCFORM reply marks it
            // required. The server then drops that kept form.
            Assert.False(exec("BACK", out env, "BOX", "", "QTY", "1"));
            ExceptionPart ep = (ExceptionPart)env.getPart("exception");
            Assert.Equal("EMPTY", ep.getCode());
            Assert.Equal("Заполните поле: Короб", ep.getMessage());
            Assert.Null(env.getPart("form"));
            // With the form dropped, the same empty BOX passes this time.
            Assert.True(exec("EXCFORM", out env, "BOX", "", "QTY", "1"));
            // Exceptions left in env print nothing.
            Assert.Empty(Device.Lines);
        }

        [Fact]
        public void LogoffForgetsSession()
        {
            Envelope env;
            Connection.login(ctx, url, "admin", "1");
            Connection.logoff(ctx);
            Connection.logoff(ctx);
            Assert.False(exec("MAINFORM", out env));
            // Unlike the failures above, this one leaves no exception part and prints exactly one
            // line.
            Assert.Null(env.getPart("exception"));
            Assert.Single(Device.Lines);
        }
    }
}
