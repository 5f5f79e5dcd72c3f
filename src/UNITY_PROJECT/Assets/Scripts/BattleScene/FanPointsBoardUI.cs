namespace GA
{
    public class FanPointsBoardUI : IBattleSceneUI
    {
        public override void Init()
        {
        }

        public override void Open()
        {
            gameObject.SetActive(true);
            OnOpen();
        }

        public override void OnOpen()
        {
        }

        public override void Close()
        {
            gameObject.SetActive(false);
            OnClose();
        }

        public override void OnClose()
        {
        }
    }
}
