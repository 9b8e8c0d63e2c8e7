using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using IPCChannelRemoting;
using Newtonsoft.Json;
using Quaberel.Tests.Support;
using Remoteable;
using Xunit;

namespace Quaberel.Tests;

/// <summary>
/// The Manager (QUABERELManager.exe, 010): its remoting object against the server stand-in.
/// The remoting object writes its trace to Traces\ beside the assemblies.
/// </summary>
[Collection("bin")]
public class ManagerTests
{
    private static ChannelAgent Register(ISharedAssemblyInterface remote, string address, string puk) =>
        JsonConvert.DeserializeObject<ChannelAgent>(remote.RegisterAgent("http", address, puk));

    [Fact]
    public void RemoteObjectRegistersAndMapsRefusals()
    {
        using var server = new ServerStub();
        ISharedAssemblyInterface remote = new MyRemoteObject();

        Assert.True(remote.CheckServerName("http", server.Address));
        ChannelAgent agent = Register(remote, server.Address, "PUK-0001");
        Assert.Equal(0, agent.agentRegister);
        Assert.Equal((string)server.State.Root.Element("Agents").Element("Agent").Attribute("AgentId"), agent.agentId);
        Assert.Equal("Test Customer", agent.agentName);

        // 2 connect error, 3 invalid PUK, 4 already registered
        Assert.Equal(4, Register(remote, server.Address, "PUK-0001").agentRegister);
        Assert.Equal(3, Register(remote, server.Address, "PUK-9999").agentRegister);
        string nowhere = "127.0.0.1:" + ServerStub.FreePort();
        Assert.False(remote.CheckServerName("http", nowhere));
        Assert.Equal(2, Register(remote, nowhere, "PUK-0001").agentRegister);
    }

    [Fact]
    public void RemoteObjectSetsAndGetsConfiguration()
    {
        using var server = new ServerStub();
        ISharedAssemblyInterface remote = new MyRemoteObject();
        ChannelAgent agent = Register(remote, server.Address, "PUK-0001");

        var sent = new ChannelConfiguration
        {
            agentID = agent.agentId,
            dateLastSave = new DateTime(2026, 5, 1, 12, 0, 0),
            communicationValue = 20,
            scanCommunity = "fleet",
            metersActivated = true,
            metersInterval = 2,
            metersValue = 3,
        };
        sent.arrayCollection.Add(new ChannelCollection { ObjectType = 1, StartIp = "127.0.0.10", EndIp = "127.0.0.20", SnmpCommunity = "fleet" });
        remote.SetConfiguration("http", server.Address, agent.agentId, "PUK-0001", JsonConvert.SerializeObject(sent));

        var got = JsonConvert.DeserializeObject<ChannelConfiguration>(remote.GetConfiguration("http", server.Address, agent.agentId, "PUK-0001"));
        Assert.Equal(sent.dateLastSave, got.dateLastSave);
        Assert.Equal(20, got.communicationValue);
        Assert.Equal("fleet", got.scanCommunity);
        Assert.True(got.metersActivated);
        Assert.Equal(3, got.metersValue);
        ChannelCollection range = Assert.Single(got.arrayCollection);
        Assert.Equal("127.0.0.20", range.EndIp);

        // A configuration for another agent id is not sent.
        sent.agentID = "someone-else";
        sent.communicationValue = 45;
        remote.SetConfiguration("http", server.Address, agent.agentId, "PUK-0001", JsonConvert.SerializeObject(sent));
        got = JsonConvert.DeserializeObject<ChannelConfiguration>(remote.GetConfiguration("http", server.Address, agent.agentId, "PUK-0001"));
        Assert.Equal(20, got.communicationValue);
    }
}
