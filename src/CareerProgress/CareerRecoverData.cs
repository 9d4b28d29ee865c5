/*
 * Pairs a credit count with a play count in one value type.
 */
namespace CareerProgress
{
    public struct CareerRecoverData
    {
        public int Credits;
        public int PlayCount;
    }
}
