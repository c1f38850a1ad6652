using UnityEngine;
/// <summary>
/// Plain data handed to StartShow; vectors default to zero and parent to null until set.
/// </summary>
public class BulletInfo
{
    /// <summary>
    ///  Стартовое положение начала пули, нужно для создания начала трасера, он привязанн к пуле
    /// </summary>
    public Vector3 StartBulletPosition;
    /// <summary>
    /// То положение начала линии пули, чтобы растянуть трасер. Когда он бросать не будет.
    /// </summary>
    public Vector3 StartFlyBulletPosition;
    /// <summary>
    /// Направление трасера ?
    /// </summary>
    public Vector3 Direction;
    /// <summary>
    /// по этой информации пуля узнает куда ей лететь, и собирает информацию. А так же будет ожидаться начала пуска пули.
    /// </summary>
    public Transform parent;
}
