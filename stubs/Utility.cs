// Stand-in for the product's utility assembly (namespace UBIK.Utility); not the product's code.
namespace UBIK.Utility
{
    public enum ReleaseStates
    {
        Unknown,
        Apsolete,
        Beta,
        Released,
        RC,
        Alpha,
        Development
    }
}
