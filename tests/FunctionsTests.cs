/*
 * Checks that AddSnmpOrigin appends a second OID to an Snmp/ origin, separated by a comma and a
 * space.
 */
using Quaberel.DataCollectionIntelligence.Models;
using Xunit;

namespace Quaberel.Tests;

public class OriginTests
{
    [Fact]
    public void SnmpOriginAddsEachOid()
    {
        var origin = Origin.AddSnmpOrigin(Origin.SetSnmpOrigin("1.3.6.1.2.1.43.10.2.1.4.1.1"), "1.3.6.1.2.1.1.2.0");
        Assert.Equal("Snmp/1.3.6.1.2.1.43.10.2.1.4.1.1, 1.3.6.1.2.1.1.2.0", origin.ToString());
    }
}
