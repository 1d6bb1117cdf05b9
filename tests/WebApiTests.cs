using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// JSON web API calls, and each ServerConnector call against the API server stand-in.
public class WebApiTests : StandInWorld
{
    const string Track3D = "5b3e0c1a9d2f4e6b8a7c1d0e2f3a4b06";

    public WebApiTests()
    {
        ApiServerRunner.Start();
        new GameObject("ServerConnector").AddComponent<ServerConnector>();
        // One frame lets the new ServerConnector start before tests use ServerConnector.ins.
        Player.Frame();
    }

    /// <summary>
    /// Runs frames until the callback delivers a non-null result, for at most 600. If no reply
    /// comes in that time, the assertion fails the test.
    /// </summary>
    static T Call<T>(Action<Action<T>> call) where T : class
    {
        T result = null;
        call(r => result = r);
        Assert.True(Player.RunUntil(() => result != null, 600));
        return result;
    }

    [Fact]
    public void ExamplePostReadsTheReplyIntoADictionary()
    {
        string folder = Application.dataPath + "/My Tools/Script/Http/Example";
        Directory.CreateDirectory(folder);
        // The example reads this file from under the data path, so the test writes it there before
        // posting.
        File.WriteAllText(folder + "/Server_Hard.json", "{\"name\":\"demo\",\"class_value\":{\"a\":1},\"double_values\":[1.5,2.5]}");
        var example = new GameObject("api").AddComponent<CallJsonAPIExample>();
        JsonAPIFormat reply = null;
        example.Post(r => reply = r, CallJsonAPIExample.UrlType.ClientServer_Hard, CallJsonAPIExample.ValueType.id, CallJsonAPIExample.ValueType.post_value);
        Assert.True(Player.RunUntil(() => reply != null, 60));
        Assert.Equal(RequestStatus.GetJasonSuccess, reply.Status);
        Assert.Equal("demo", reply.ResponceJson["name"]);
        // The posted value also stays on the call object, next to the parsed reply.
        Assert.Equal("測試", reply.Post["post_value"]);
    }

    [Fact]
    public void AGetWhoseReplyIsNotAJsonObjectEndsAsFormatError()
    {
        var api = new GameObject("api").AddComponent<CallJsonAPIExample>();
        // The server root does not answer with a JSON object, so the call ends as FormatError with
        // no parsed dictionary.
        var call = new JsonAPIFormat { Url = ApiServerRunner.Root };
        bool done = false;
        api.StartCoroutine(api.CallAPI(call, () => done = true));
        Assert.True(Player.RunUntil(() => done, 600));
        Assert.Equal(RequestStatus.FormatError, call.Status);
        Assert.Null(call.ResponceJson);
    }

    [Fact]
    public void LoginWithTheRightPasswordSucceeds()
    {
        Assert.True(Call<Login>(cb => ServerConnector.ins.Login("demo@example.com", "demo1234", cb)).Get_IsSuccess);
    }

    [Fact]
    public void LoginFailuresCarryTheServersComment()
    {
        Assert.Equal("password error", Call<Login>(cb => ServerConnector.ins.Login("demo@example.com", "wrong", cb)).comment);
        Assert.Equal("user error", Call<Login>(cb => ServerConnector.ins.Login("nobody@example.com", "demo1234", cb)).comment);
    }

    [Fact]
    public void GetListActivityListsTheAccountsEventsAndInteractives()
    {
        var data = Call<UserActivityDatas>(cb => ServerConnector.ins.GetListActivity("demo@example.com", cb));
        Assert.Equal(new[] { "Spring Fair 2024", "Museum Night" }, Array.ConvertAll(data.event_data, e => e.event_title));
        Assert.Equal(2003, data.m4_data[1].interactive_id);
    }

    [Fact]
    public void GetAllModuleResourceGivesTheInteractivesTracks()
    {
        var data = Call<GetAllModuleResourceData>(cb => ServerConnector.ins.GetAllModuleResource(101, 2003, cb));
        Assert.Equal("fetch success", data.comment);
        Assert.Equal(new[] { Track3D, "5b3e0c1a9d2f4e6b8a7c1d0e2f3a4b07" }, data.GetM4InteractiveTrackID);
    }

    [Fact]
    public void GetModuleResourceGivesTracksWithTheirTypes()
    {
        var data = Call<GetModuleResourceData>(cb => ServerConnector.ins.GetModuleResource(2003, cb));
        Assert.Equal("model3d", data.interactive_data[0].type);
    }

    [Fact]
    public void GetInteractiveInfoGivesTheTracksModulesWithTheModelInData3d()
    {
        var data = Call<InteractiveData>(cb => ServerConnector.ins.GetInteractiveInfo(Track3D, cb));
        Assert.Equal(ModuleType.model3d, data.contents[0].type);
        Assert.Equal("Idle", data.contents[0].data3d.idle_ani_name);
        Assert.Equal(3, data.contents[0].data3d.data.Length);
    }

    [Fact]
    public void GetM4InteractiveInfoReadsTheTracksM4Json()
    {
        var data = Call<M4Data_Extension>(cb => ServerConnector.ins.GetM4InteractiveInfo("5b3e0c1a9d2f4e6b8a7c1d0e2f3a4b05", cb));
        Assert.Equal(M4AREngine.AR_Foundation, data.arEngine);
        Assert.NotEmpty(data.scenes);
        Assert.NotNull(data.GetSceneData(data.default_scene_id));
    }

    [Fact]
    public void GetPCAssetbundleS3PathGivesTheModelsFileName()
    {
        var data = Call<PCAssetbundleS3PathData>(cb => ServerConnector.ins.GetPCAssetbundleS3Path(Track3D, cb));
        Assert.Equal("model3d/ios/robot.unity3d", data.OriPathString);
    }

    [Fact]
    public void AReplyWithAnErrorCodeIsRetriedUntilTheServerAnswersWithSuccess()
    {
        string data = ApiServerRunner.DataDir;
        string copy = Path.Combine(DataRoot, "server");
        foreach (string file in Directory.GetFiles(data, "*", SearchOption.AllDirectories))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file.Replace(data, copy)));
            File.Copy(file, file.Replace(data, copy));
        }
        string replies = File.ReadAllText(Path.Combine(data, "replies.json"));
        // The Replace must match the file's exact line break and four-space indent. If it does
        // not, the error code stays "0000" and the first assertion fails.
        File.WriteAllText(Path.Combine(copy, "replies.json"), replies.Replace("\"fetch_success\": {\n    \"error_code\": \"0000\"", "\"fetch_success\": {\n    \"error_code\": \"0001\""));
        ApiServerRunner.PointAt(ApiServerRunner.Serve(copy));
        try
        {
            GetModuleResourceData result = null;
            ServerConnector.ins.GetModuleResource(2003, r => result = r);
            // While the copy answers with "0001", the connector keeps retrying and the callback
            // never runs, so result stays null after 5 s.
            Player.RunFor(5f);
            Assert.Null(result);
            // Restoring the original replies lets the next retry succeed.
            File.WriteAllText(Path.Combine(copy, "replies.json"), replies);
            Assert.True(Player.RunUntil(() => result != null, 1500));
            Assert.Equal("model3d", result.interactive_data[0].type);
        }
        finally
        {
            // Restarting the default server keeps later tests off the edited copy, whether or not
            // the assertions pass.
            ApiServerRunner.Start();
        }
    }

    [Fact]
    public void AnUnknownTrackGetsTheServersFailureReply()
    {
        Assert.Equal("track not found", Call<InteractiveData>(cb => ServerConnector.ins.GetInteractiveInfo("no_such_track", cb)).comment);
    }
}
