namespace SOLRETOR.Sql
{
    /// <summary>
    /// Yedek her ilerlediğinde meydana gelen olayı işler.
    /// </summary>
    public delegate void BackupProcessEventHandler(object sender, BackupProcessEventArgs e);
}
