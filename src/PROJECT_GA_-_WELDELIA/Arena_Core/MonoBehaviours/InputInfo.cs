namespace GA
{
    public struct InputInfo
    {
        public float inputX;
        public float inputY;
        public float inputScale;
    }
}
