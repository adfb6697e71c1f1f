namespace Li.OnlineGame.Client
{
    public abstract class ClientComponent : IBaseComponent
    {
        public GameClient owner;
        public void SetOwner(object obj)
        {
            // Anything but a GameClient leaves owner null; OnAttach then dereferences it.
            owner = obj as GameClient;
        }
        public abstract void OnAttach();
    } // end of ClientComponent
} // end of namespace Li.OnlineGame.Client
