namespace CymeTro.RenvaLin
{
    /// <summary>
    /// Kinds of merge, in the order the merge window offers DTInfo's MERGE_FILE_* names.
    /// </summary>
    public enum MergeType
    {
        TextFiles,
        MP3,
        Word
    }
}
