namespace QuickGolf
{
    public enum Sides
    {
        LeftTop,
        RightTop
    }
}
