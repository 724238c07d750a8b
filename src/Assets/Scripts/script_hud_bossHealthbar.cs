/*
 * Shows a boss's name, colour and health. Callers set the health with UpdateBossHealth. Each frame
 * a second slider eases toward that value with SmoothDamp, so a hit leaves a trailing band that
 * closes over roughly whiteTextBarValueSpeed seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class script_hud_bossHealthbar : MonoBehaviour
{
    [SerializeField] float whiteTextBarValueSpeed = 0.3f;

    [SerializeField] Slider healthBar;
    [SerializeField] Image healthBarBackground;
    [SerializeField] Slider healthBarWhite; //On top this is the Damaged Health Bar
    [SerializeField] TextMeshProUGUI bossNameField;

    float whiteTextBarValue;
    float yVelocity;

    public void SetBossName(string bossName)
    {
        bossNameField.text = bossName;
    }

    public void SetColor(Color color)
    {
        healthBarBackground.color = color;  
    }

    public void UpdateBossHealth(float health)
    {
        healthBar.value = health;
    }

    private void Update()
    {
        healthBarWhite.value = Mathf.SmoothDamp(healthBarWhite.value, healthBar.value, ref yVelocity, whiteTextBarValueSpeed);
    }
}
