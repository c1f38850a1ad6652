/*
 * Replaces the projectile's hit check with an area blast. When a forward ray hits anything, the
 * Explosive object is placed 2 units ahead and shown, and each Enemy-tagged object found within 10
 * units of that point takes damage that falls off with distance. Kills grant XP and raise the
 * player's kill event. The rocket then ends as a normal projectile does.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RocketProjective : Projective
{
    public GameObject Explosive;

    protected override void DamageEnemy()
    {
        RaycastHit rch;
        // Unlike the base check, this ray starts at the rocket and looks 2 units ahead, and any
        // collider at all sets off the blast.
        if (Physics.Raycast(transform.position, transform.forward, out rch, 2f))
        {

            Explosive.transform.position = transform.position + transform.forward * 2f;
            Explosive.SetActive(true);
            
            // Получаем список объектов которые затронет взрыв
            List<RaycastHit> sph = Physics.SphereCastAll(transform.position + transform.forward * 2f, 10f, Vector3.forward, 0f).Where(x => x.transform.CompareTag("Enemy")).ToList();
            
            // максимальный урон равно урону снаряда
            float damage = MainController.Instance.player.EquipedItem.eqipable_info.base_value;
            int killed = 0;
            // Нанесем урон вшем противникам
            foreach (var v in sph)
            {
                // текущий урон снижен кол-вом метров между попавшем объектам и местом взрыва ( на 10 метров урон равен 0 )
                float current_damage = damage - Mathf.Clamp01(Vector3.Distance(v.transform.position, transform.position + transform.forward * 2f) / 10f) * damage;

                IDamagable d = v.transform.GetComponent<Enemy>();
                d.TakeDamage(current_damage, MainController.Instance.player);
                MainController.Instance.inter_controller.card.SetValue(d, false);
                if(d.GetCurrentHP() <= 0f)
                {
                    killed++;
                    // The fight stops once the kills in this blast equal the number of enemies
                    // caught, meaning all of them died.
                    if (sph.Count == killed)
                        MainController.Instance.player.StopFight();

                    if (d is Enemy)
                    {
                        MainController.Instance.AddXP((d as Enemy).xp);
                        MainController.Instance.player.OnKillEventCall(d as Enemy);
                    }
                }
            }


            inited = false;
            gameObject.SetActive(false);
            GameObject w = parent == null ? gameObject : parent.gameObject;
            Destroy(w, 3f);
        }
    }
}
