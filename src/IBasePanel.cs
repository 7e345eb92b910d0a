namespace proLoveRollColor
{
    /// <summary>
    /// What UIManager calls on a panel: SetCom and Create to show it, RemoveAtAll and
    /// DestroyMyself to hide it.
    /// </summary>
    public interface IBasePanel
    {
        void SetCom(MainMono com);
        void Create(panelLevel _level);
        void RemoveAtAll();
        void DestroyMyself();
    }
}
