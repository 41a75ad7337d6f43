namespace ObraTec.BackupManagement
{
    /// <summary>
    /// C'est un type de contexte permettant d'envoyer l'utilisateur exclusivement dans un type de resultats sur lesquels il a fait son click.
    /// C'est à dire sur les fichiers OU les dossiers
    /// </summary>
    public enum SearchTypeContext
    {
        /// <summary>
        /// No restriction: results are not limited to files or to folders.
        /// </summary>
        NONE,
        FILES,
        FOLDERS
    }
}
