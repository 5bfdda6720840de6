/// <summary>
/// The save record that LoadSaveScript writes and reads back.
/// </summary>
[System.Serializable]
public class ClassToBeSaved
{
    public bool m_ratingEnabled;
}
