namespace bririzoAppInterfaces
{
    // a Talrevia price-list product (Id, InfoId) or master structure (Id) chosen for the cost centre
    public class talreviaItemToAdd
    {
        public int Id { get; set; }
        public int InfoId { get; set; }
    }
}
