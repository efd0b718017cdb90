namespace LibGoogleTool.DB
{
    /// <summary>
    /// 同期の向き. cmbSyncWay の項目順.
    /// </summary>
    public enum SyncWays
    {
        TowWay,
        OnlyUpOutlook,
        OnlyDownGoogle,
    }
}
