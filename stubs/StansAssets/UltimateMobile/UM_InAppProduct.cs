// Stand-in for UM_InAppProduct (Ultimate Mobile): a cross-platform store product; the game only makes an empty one.
public class UM_InAppProduct
{
    public UM_InAppProduct()
    {
    }
}
