/// <summary>
/// The word that a PronunciationModel names; nothing reads its members, so it has none.
/// </summary>
[System.Serializable]
public class Word
{
}
