namespace GA
{
    public static class LayerValues
    {
        public const int Default = 0;
        public const int Mount = 8;
        public const int Invisible = 9;
        public const int Destructible = 10;
        public const int Wall = 11;

        public static class Masks
        {
            public const int Target = (1 << Default) | (1 << Mount) | (1 << Destructible) | (1 << Wall);
            public const int Move = (1 << Default) | (1 << Destructible) | (1 << Wall);
            public const int Fly = (1 << Wall);
        }
    }
}
