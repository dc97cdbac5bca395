/*
 * Pairs a group bet kind with an integer value in one serializable holder.
 */
namespace DCI1
{
    [System.Serializable]
    public class GroupBetList
    {
        public GroupBetType Item1;
        public int Item2;
        public GroupBetList(GroupBetType betType, int value)
        {
            Item1 = betType;
            Item2 = value;
        }
    }
}
