/*
 * Keeps health for the active scene in PlayerPrefs and shows it as hearts. A surviving hit flashes
 * the sprite red, saves the new value and sends the object back to the checkpoint. A hit that
 * drops health to zero or below runs Die instead, which fires OnDeath, hides the listed objects
 * and colliders, and starts Respawn. After a real-time wait, Respawn restores full health, shows
 * them again and fires OnRespawn. Disabling the component stops any pending respawn or flash.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MG
{
    public class Health : MonoBehaviour
    {
        public delegate void HealthEvent();
        public event HealthEvent OnDeath;
        public event HealthEvent OnRespawn;
        public float StartingHealth;
        [HideInInspector]
        public float CurrentHealth;
        [SerializeField] GameObject[] hearts;
        [Header("Effect Damage"), SerializeField] EffectDamage[] weaknesses;
        [SerializeField] EffectDamage[] strengths;
        [Tooltip("Object with the renderers to deactivate"), SerializeField] GameObject[] objectsToDeactivate;
        [SerializeField] Collider2D[] collidersToDeactivate;
        [Header("FX"), SerializeField] GameObject[] hurtParticleEffects;
        [SerializeField] GameObject deathParticleEffect;
        [SerializeField] bool cameraShakeOnDamage;
        [SerializeField] bool hapticFeedbackOnDamage;
        [SerializeField] AudioClip[] deathAudioClips;
        [SerializeField] bool restartsLevelOnZeroHealth;
        [SerializeField] float deathDelay = 0.5f;
        [SerializeField] float respawnTime = 3f;
        [SerializeField] float damageColorFlashLength = 0.2f;
        [SerializeField] string cameraShakePresetName = "OnDamage";
        [Header("SloMo")]
        [SerializeField] bool sloMoOnDeath = true;
        [SerializeField] float sloMoDuration = 0.2f;
        [SerializeField] float sloMoScale = 0.01f;
        [SerializeField] bool isAI = true;
        SpriteRenderer spriteRenderer;
        AudioSource audioSource;
        bool canAddToUltimatePoints = true;
        public bool IsDead { get; private set; }
        /// <summary>
        /// ActivateDamage and DeactivateDamage toggle this flag, and while it is false TakeDamage
        /// ignores every hit.
        /// </summary>
        bool canTakeDamage = true;

        private void Awake()
        {
            // The key is the scene name plus "Health", the same key that RestoreHealth and
            // TakeDamage write. A scene with no saved value starts at StartingHealth.
            CurrentHealth = PlayerPrefs.GetFloat(SceneManager.GetActiveScene().name + "Health", StartingHealth);
            UpdateHearts(CurrentHealth);
            spriteRenderer = GetComponentInChildren<SpriteRenderer>();
            audioSource = GetComponent<AudioSource>();
        }

        private void Start()
        {
            canAddToUltimatePoints = true;
        }

        void ActivateUltimatePointAdding()
        {
            canAddToUltimatePoints = true;
        }

        void DeactivateUltimatePointAdding()
        {
            canAddToUltimatePoints = false;
        }

        public void RestoreHealth()
        {
            CurrentHealth = StartingHealth;
            PlayerPrefs.SetFloat(SceneManager.GetActiveScene().name + "Health", CurrentHealth);
            UpdateHearts(CurrentHealth);
        }

        public void TakeDamage(float amount)
        {
            // IsDead stays true until Respawn clears it, so further hits during the respawn wait
            // cannot run Die twice.
            if (!canTakeDamage || IsDead)
                return;

            CurrentHealth -= amount;
            FlashFromDamage();
            UpdateHearts(CurrentHealth);

            // With 3 health, a hit of 1 leaves 2, which is saved before the checkpoint move. A hit
            // of 3 leaves 0 and calls Die, which saves nothing; Respawn later saves
            // StartingHealth.
            if (CurrentHealth <= 0f)
            {
                Die();
            }
            else
            {
                PlayerPrefs.SetFloat(SceneManager.GetActiveScene().name + "Health", CurrentHealth);
                CheckpointManager.Instance.MoveToCheckpoint();
            }
        }

        void UpdateHearts(float health)
        {
            for (int i = 0; i < hearts.Length; i++)
            {
                hearts[i].SetActive(false);
            }

            // Each whole point lights one heart, so 2.7 health shows 2 hearts; health above
            // hearts.Length lights them all.
            for (int i = 0; i < (int)health && i < hearts.Length; i++)
            {
                hearts[i].SetActive(true);
            }
        }

        void Die()
        {
            IsDead = true;
            PlayDeathAudio();
            if (OnDeath != null)
                OnDeath();
            PlayerDeath.Instance.Die(deathDelay);
            if (deathParticleEffect)
                Instantiate(deathParticleEffect, transform.position, deathParticleEffect.transform.rotation);
            // This is started before the objects are hidden. Respawn reverses the hiding and the
            // collider changes that follow.
            StartCoroutine(Respawn());

            foreach (var objectToDeactivate in objectsToDeactivate)
            {
                objectToDeactivate.SetActive(false);
            }

            foreach (var colliderToDeactivate in collidersToDeactivate)
            {
                colliderToDeactivate.enabled = false;
            }

            if (restartsLevelOnZeroHealth)
                transform.position = StartingPoint.StartPosition;
        }

        void PlayDeathAudio()
        {
            if (audioSource)
                audioSource.PlayOneShot(deathAudioClips[Random.Range(0, deathAudioClips.Length)]);
        }

        public void FlashFromDamage()
        {
            // Unity will not start a coroutine on an inactive GameObject, so a hit taken while
            // inactive skips the flash.
            if (gameObject.activeInHierarchy)
                StartCoroutine(FlashRed());
        }

        public IEnumerator FlashRed()
        {
            spriteRenderer.color = Color.red;
            yield return new WaitForSeconds(damageColorFlashLength);
            // This resets to white, not to the sprite's earlier tint.
            spriteRenderer.color = Color.white;
        }

        public IEnumerator Respawn()
        {
            // Real-time waiting is not stretched by a changed Time.timeScale.
            yield return new WaitForSecondsRealtime(respawnTime);
            IsDead = false;
            RestoreHealth();
            foreach (var objectToDeactivate in objectsToDeactivate)
            {
                objectToDeactivate.SetActive(true);
            }

            foreach (var colliderToDeactivate in collidersToDeactivate)
            {
                colliderToDeactivate.enabled = true;
            }

            if (OnRespawn != null)
                OnRespawn();
        }

        public void ActivateDamage()
        {
            canTakeDamage = true;
        }

        public void DeactivateDamage()
        {
            canTakeDamage = false;
        }

        private void OnDisable()
        {
            // This also cancels a pending Respawn, leaving IsDead true and the objects hidden. It
            // can also stop a flash midway, leaving the sprite red.
            StopAllCoroutines();
        }
    }
}
