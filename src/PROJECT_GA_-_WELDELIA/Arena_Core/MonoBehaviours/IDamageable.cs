namespace GA.Core
{
    public interface IDamageable
    {
        void Damage();
    }
}
