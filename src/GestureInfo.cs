using UnityEngine;

/// <summary>
/// タッチ情報
/// </summary>
public class GestureInfo
{
    /// <summary>
    /// Only holds data, with no checks. The code that fills it decides each field's units.
    /// </summary>
    public Vector3 ScreenPosition { get; set; }
    public Vector3 DeltaPosition { get; set; }
    public double DeltaTime { get; set; }

    /// <summary>
    /// ドラッグ距離
    /// </summary>
    public Vector3 DragDistance { get; set; }

    /// <summary>
    /// 指ID
    /// </summary>
    public int TouchId { get; set; }

    /// <summary>
    /// 押したか
    /// </summary>
    public bool IsDown { get; set; }

    /// <summary>
    /// 離したか
    /// </summary>
    public bool IsUp { get; set; }

    /// <summary>
    ///　ドラッグしたか
    /// </summary>
    public bool IsDrag { get; set; }
}
