/// <summary>A data holder that can be emptied for reuse (Method's dictionary clearing calls it).</summary>
public interface IClearStruct
{
    void Clear();
}

/// <summary>A plain value holder that can be emptied.</summary>
public interface IStruct
{
    void Clear();
}

/// <summary>A UI part with its own set-up, clearing, hiding and showing.</summary>
public interface IUIStruct
{
    void Init();
    void Clear();
    void Hide();
    void SetActive(bool tf);
}
