using UnityEngine;

/// <summary>
/// The card of the selected object or enemy, with the button whose arrow points at it.
/// </summary>
public class InteractionController : MonoBehaviour
{
    public IOCard card;
    public RotateInterractionButton interraction_button;

    public void Init(Camera ui_camera, Camera main_camera)
    {
        interraction_button.Init(ui_camera, main_camera);
        Hide();
    }

    public void ShowCard(IDamagable damagable, Sprite icon, string name)
    {
        card.Set(damagable, icon, name);
        card.Show();
        interraction_button.Show((damagable as MonoBehaviour).transform);
    }

    public void Hide()
    {
        card.Hide();
        interraction_button.Hide();
    }
}
