/*
 * Lists the units a supply capacity is counted in, stored as ushort, with no zero member.
 */
namespace Quaberel.DataCollectionIntelligence.Manufacturers.Services.Manufacturers.HP.Supplies;

public enum SupplyCapacityUnit : ushort
{
    ePagesAt5PercentCoverage = 1,
    e1KPagesAt5PercentCoverage = 2,
    e10KPagesAt5PercentCoverage = 3
}
