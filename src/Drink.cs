/*
 * Simulates a liquid inside a rectangle that tilts with the device. Start places four corner
 * transforms around the camera view and begins a fill. Update runs shake detection and then the
 * fill and drain logic. FixedUpdate turns the accelerometer reading into a rotation and recomputes
 * the waterline from the fill amount. The shared state is relativeSpace (0 to 1): Filling raises
 * it while pouring and lowers it whenever the waterline reaches the top edge, and UpdateLiquid
 * turns it into an area and then a height. When the drink empties, points are added once, and a
 * shake or the F key starts the next fill.
 */
using DG.Tweening;
using UnityEngine;
using UniRx;


public class Drink : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Start sets this to false when the bubble stream is subscribed, and to true only if a
    /// DrinkLine/Bubbles child exists.
    /// </summary>
    public static bool isSoda;

    /// <summary>
    /// Static, so one value is shared by every Drink and by the DrinkLineHandl and Game
    /// subscribers; Start resets it to false.
    /// </summary>
    public static BoolReactiveProperty isFilling = new BoolReactiveProperty(false);

    public SpriteRenderer drinkRenderer;
    /// <summary>
    /// InitCorners moves these four transforms, and together they bound the area the liquid can
    /// fill.
    /// </summary>
    [SerializeField] Transform pointLeftBottom;
    [SerializeField] Transform pointRightBottom;
    [SerializeField] Transform pointRightTop;
    [SerializeField] Transform pointLeftTop;

    public Transform LeftBordToCreate;
    public Transform RightBordToCreate;

    /// <summary>
    /// The corners as a ring in the order left-bottom, right-bottom, right-top, left-top, each
    /// linked to both neighbours, so UpdateLiquid can walk round the rectangle from any corner.
    /// </summary>
    CornerPoint[] points;

    float width;
    float height;
    /// <summary>
    /// maxSpace is the rectangle's area; space is relativeSpace expressed in that same area unit.
    /// </summary>
    float maxSpace;
    float space;
    public Transform waterline;
    [Range(0f, 1f)] public float relativeSpace;
    /// <summary>
    /// fillRate is the fraction added per second while filling; bandwidth (0 to 1) is how far the
    /// waterline has risen between the two top corners; outflowRate scales the draining.
    /// </summary>
    float fillRate;
    float bandwidth;
    float outflowRate;

    public bool isEmpty;
    public AudioClip inSound;
    AudioSource inAudioSource;
    public AudioClip outSound;
    AudioSource outAudioSource;
    AudioSource shakeAudioSource;
    public AudioClip bubblesSound;
    public AudioClip shakeSound;
    public AudioClip thingsSound;
    public Things[] things;

    /// <summary>
    /// Seconds left in the current fill, counted down in Filling.
    /// </summary>
    float timer;




    public Camera cam;
    #endregion

    #region Standard methods

    void Start()
    {
        InitSounds();
        InitCorners();

        // With a 3-second clip, fillRate is 0.3 per second, so a fill hits the 0.8 cap after about
        // 2.7 s, before the 3 s timer runs out.
        fillRate = 0.9f / inSound.length;
        outflowRate = 0.5f;
        relativeSpace = 0;
        space = relativeSpace * maxSpace;
        isFilling.Value = false;
        isEmpty = false;
        Fill();

        // 1/60 divided by 1 s, so each frame the low-pass value moves about 1.7% toward the new
        // reading.
        lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
        // Squared once here so UpdateShaking can compare against sqrMagnitude; the threshold of 2
        // becomes 4.
        shakeDetectionThreshold *= shakeDetectionThreshold;
        lowPassValue = Input.acceleration;

        // Plays the Bubbles particle system on each popFruitHanddler.drop event and every 500 ms
        // while a fill runs. If no Bubbles child exists, Where drops the null, nothing plays and
        // isSoda stays false.
        Observable.Return(gameObject
                              .Child("DrinkLine")
                              .Child("Bubbles"))
                  .DoOnSubscribe(() => { isSoda = false; })
                  .Where(go => go != null)
                  .Do(_ => { isSoda = true; })
                  .Select(go => go.GetComponent<ParticleSystem>())
                  .SelectMany(b => popFruitHanddler.drop
                                                   .Merge(isFilling
                                                              .Where(f => f)
                                                              .SelectMany(_ => {
                                                                   // Each time isFilling turns true, this starts a 500
                                                                   // ms ticker that stops when it turns false.
                                                                   return Observable.Interval(System.TimeSpan.FromMilliseconds(500))
                                                                                    .TakeUntil(isFilling.Where(f => !f));
                                                               })
                                                              .AsUnitObservable())
                                                   .Select(_ => b))
                  .Subscribe(b => { b.Play(); })
                  .AddTo(this);
    }

    void Update()
    {
        // Shaking runs first so Filling sees this frame's isShaked.
        UpdateShaking();
        Filling();
    }

    void FixedUpdate()
    {
        // Converted before UpdateLiquid so the waterline uses this step's fill.
        space = relativeSpace * maxSpace;
        UpdateAcceleration();
        UpdateLiquid();
    }

    #endregion

    #region My methods

    /// <summary>
    /// A node in the corner ring, holding a corner transform and its two neighbours.
    /// </summary>
    public class CornerPoint
    {
        public Transform point;
        public CornerPoint left;
        public CornerPoint right;

        public CornerPoint(Transform point)
        {
            this.point = point;
        }
    }

    void InitSounds()
    {
        inAudioSource = gameObject.AddComponent<AudioSource>();
        inAudioSource.playOnAwake = false;
        inAudioSource.clip = inSound;

        outAudioSource = gameObject.AddComponent<AudioSource>();
        outAudioSource.playOnAwake = false;
        outAudioSource.loop = true;
        outAudioSource.clip = outSound;

        shakeAudioSource = gameObject.AddComponent<AudioSource>();
        shakeAudioSource.playOnAwake = false;
        // Falls back to the bubbles clip when no shake clip is assigned.
        shakeAudioSource.clip = shakeSound != null ? shakeSound : bubblesSound;
    }

    void InitCorners()
    {
        // Copies the main camera's size and height onto cam, then places each corner 0.6 units
        // beyond the edge of its view, so the rectangle covers the whole screen with a margin.
        cam.orthographicSize = Camera.main.orthographicSize;
        cam.transform.localPosition = new Vector3(0, Camera.main.transform.position.y, cam.transform.localPosition.z);
        pointLeftBottom.position = new Vector3(-cam.orthographicSize * cam.aspect - 0.6f, cam.transform.position.y - cam.orthographicSize - 0.6f, waterline.position.z);
        pointRightBottom.position = new Vector3(-pointLeftBottom.position.x, pointLeftBottom.position.y, pointLeftBottom.position.z);
        pointRightTop.position = new Vector3(pointRightBottom.position.x, cam.transform.position.y + cam.orthographicSize + 0.6f, pointRightBottom.position.z);
        pointLeftTop.position = new Vector3(-pointRightTop.position.x, pointRightTop.position.y, pointRightTop.position.z);

        points = new CornerPoint[4];
        points[0] = new CornerPoint(pointLeftBottom);
        points[1] = new CornerPoint(pointRightBottom);
        points[2] = new CornerPoint(pointRightTop);
        points[3] = new CornerPoint(pointLeftTop);
        // The links wrap around: corner 0's left is corner 3, and corner 3's right is corner 0.
        for (int i = 0; i < 4; i++)
        {
            points[i].left = i == 0 ? points[3] : points[i - 1];
            points[i].right = i == 3 ? points[0] : points[i + 1];
        }

        width = Vector3.Distance(pointLeftBottom.position, pointRightBottom.position);
        height = Vector3.Distance(pointLeftBottom.position, pointLeftTop.position);
        // The area is computed once from the starting corner positions.
        maxSpace = width * height;
    }

    void UpdateAcceleration()
    {
        Vector2 accelerationDirection = new Vector2(Input.acceleration.x, Input.acceleration.y).normalized;
        // The angle between straight down and the gravity direction, signed by the x component, so
        // tilting one way gives positive degrees and the other way negative.
        float angle = Vector2.Angle(Vector2.down, accelerationDirection) * Mathf.Sign(-accelerationDirection.x);
        // Eases toward the target over about 0.1 s; angleVelocity carries the turning speed from
        // one step to the next.
        angle = Mathf.SmoothDampAngle(transform.rotation.eulerAngles.z, angle, ref angleVelocity, 0.1f, Mathf.Infinity, Time.fixedDeltaTime);
        transform.rotation = Quaternion.Euler(0, 0, angle);
    }

    void UpdateLiquid()
    {
        // The strict < keeps the lower index on ties, so an upright rectangle picks left-bottom.
        int minIndex = 0;
        for (int i = 0; i < 4; i++)
        {
            if (points[i].point.position.y < points[minIndex].point.position.y)
                minIndex = i;
        }

        // pointSeq is ordered by height: the lowest corner, its lower neighbour, its higher
        // neighbour, then the corner opposite the lowest, which is two steps round the ring in
        // either direction.
        Vector3[] pointSeq = new Vector3[4];
        pointSeq[0] = points[minIndex].point.position;
        if (points[minIndex].left.point.position.y < points[minIndex].right.point.position.y)
        {
            pointSeq[1] = points[minIndex].left.point.position;
            pointSeq[2] = points[minIndex].right.point.position;
            pointSeq[3] = points[minIndex].right.right.point.position;
        }
        else
        {
            pointSeq[1] = points[minIndex].right.point.position;
            pointSeq[2] = points[minIndex].left.point.position;
            pointSeq[3] = points[minIndex].left.left.point.position;
        }

        UpdateLiquid(pointSeq);
        // The renderers are switched on only once the waterline has a position.
        if (!GetComponent<SpriteRenderer>().enabled)
            GetComponent<SpriteRenderer>().enabled = true;
        if (!waterline.GetComponent<SpriteRenderer>().enabled)
            waterline.GetComponent<SpriteRenderer>().enabled = true;
    }

    /// <summary>
    /// Finds the waterline height for the current area by cutting the tilted rectangle into
    /// horizontal bands: a bottom triangle up to pointSeq[1], a middle band up to pointSeq[2], and
    /// a top triangle the same size as the bottom one.
    /// </summary>
    void UpdateLiquid(Vector3[] pointSeq)
    {
        Vector3 pointCenter = Vector3.Lerp(pointSeq[0], pointSeq[3], 0.5f);
        float sideLeft = Mathf.Abs((pointSeq[1] - pointSeq[0]).y);
        // sideLeft is the height of the bottom triangle; sideRight is the height of the middle
        // band.
        float sideRight = Mathf.Abs((pointSeq[2] - pointSeq[0]).y) - sideLeft;
        // pointRight is where the level of pointSeq[1] crosses the edge from pointSeq[0] to
        // pointSeq[2]; a is the horizontal width of the liquid at that level.
        Vector3 pointRight = Vector3.Lerp(pointSeq[0], pointSeq[2], sideLeft / (sideLeft + sideRight));
        float a = Mathf.Abs((pointSeq[1] - pointRight).x);
        float leftSpace = sideLeft * a * 0.5f;
        float rightSpace = sideRight * a;

        Vector3 point;
        // Upright, both bottom corners share a height, so sideLeft and leftSpace are 0, pointRight
        // is pointSeq[0], a is the full width and rightSpace equals maxSpace. The middle branch
        // then gives height = relativeSpace × full height.
        if (space < leftSpace)
        {
            float leftRelativeSpace = space / leftSpace;
            // A triangle's area grows with the square of its height, so a quarter of leftSpace
            // gives half of sideLeft.
            float height = Mathf.Sqrt(leftRelativeSpace) * sideLeft;
            point = new Vector3(pointCenter.x, pointSeq[0].y + height, pointCenter.z);
            waterline.position = point;
        }
        else if (space < rightSpace + leftSpace)
        {
            float midSpace = space - leftSpace;
            float midRelativeSpace = midSpace / rightSpace;
            float height = midRelativeSpace * sideRight + sideLeft;
            point = new Vector3(pointCenter.x, pointSeq[0].y + height, pointCenter.z);
            waterline.position = point;
        }
        else
        {
            float rightSpaceFull = maxSpace - space;
            float rightRelativeSpace = rightSpaceFull / leftSpace;
            // Measured down from the top corner: the full height (sideLeft + sideRight + sideLeft)
            // minus the height of the empty top triangle, found from the unfilled area.
            float height = sideLeft + sideLeft + sideRight - Mathf.Sqrt(rightRelativeSpace) * sideLeft;
            point = new Vector3(pointCenter.x, pointSeq[0].y + height, pointCenter.z);
            waterline.position = point;
        }

        // Keeps the waterline level in world space whatever the tilt.
        waterline.rotation = Quaternion.Euler(0, 0, 0);
        // 1 when the waterline is above both top corners, 0 when below both, and otherwise the
        // fraction of the way from the lower top corner to the higher one; halfway gives 0.5.
        bandwidth = waterline.position.y > points[2].point.position.y ?
            waterline.position.y > points[3].point.position.y ?
                1 :
                (waterline.position.y - points[2].point.position.y) / (points[3].point.position.y - points[2].point.position.y) :
            waterline.position.y > points[3].point.position.y ?
                (waterline.position.y - points[3].point.position.y) / (points[2].point.position.y - points[3].point.position.y) :
                0;
    }

    /// <summary>
    /// Starts a fill only if none is running, so repeated shakes or key presses during a fill do
    /// nothing.
    /// </summary>
    void Fill()
    {
        if (!isFilling.Value)
        {
            isFilling.Value = true;
            // Rounded up, so a 2.4 s clip gives 3 s.
            timer = Mathf.Ceil(inAudioSource.clip.length);
            inAudioSource.Play();
            inAudioSource.time = 0;
            // Each new fill respawns any things whose instance is gone.
            CheckThings();
        }
    }

    /// <summary>
    /// Runs each frame: advances or ends a fill, drains the drink while the waterline reaches the
    /// top, toggles the shake prompt, and handles scoring and refilling once the drink is empty.
    /// </summary>
    void Filling()
    {
        if (isFilling.Value)
        {
            // A fill ends at 80% full or when the timer passes zero, whichever comes first.
            if (timer < 0 || relativeSpace > 0.8f)
            {
                inAudioSource.Stop();
                isFilling.Value = false;

                if (bubblesSound != null)
                {
                    if (!shakeAudioSource.isPlaying && relativeSpace > 0.4f)
                    {
                        shakeAudioSource.Play();
                    }
                }
            }
            else
            {
                timer -= Time.deltaTime;
                relativeSpace += Time.deltaTime * fillRate;

                if (bubblesSound != null)
                {
                    if (!inAudioSource.isPlaying && !shakeAudioSource.isPlaying && relativeSpace > 0.4f)
                    {
                        shakeAudioSource.Play();
                    }
                }
            }
            isEmpty = false;
        }
        else if (relativeSpace < 0.05f && !isEmpty)
        {
            // Empty is only reached while not filling and below 5%.
            isEmpty = true;
        }
        if (bandwidth > 0 && space > 0)
        {
            // At bandwidth 0.5 the drain is (0.4 + 0.2) × 0.5 = 0.3 per second; any contact with
            // the top drains at least 0.1 per second.
            relativeSpace -= (bandwidth * 0.8f + 0.2f) * outflowRate * Time.deltaTime;
            if (relativeSpace < 0)
                relativeSpace = 0;
            if (!outAudioSource.isPlaying)
                outAudioSource.Play();
        }
        else if (outAudioSource.isPlaying)
            outAudioSource.Pause();

        // The shake prompt is visible exactly while the drink is empty.
        if (isEmpty && !GameUI.Instance.shakeText.gameObject.activeSelf)
        {
            GameUI.Instance.shakeText.gameObject.SetActive(true);
        }
        if (!isEmpty && GameUI.Instance.shakeText.gameObject.activeSelf)
        {
            GameUI.Instance.shakeText.gameObject.SetActive(false);
        }


        if (isEmpty)
        {
            if (!addedScores)
            {
                // Added once per empty period: 1 point if things were seen during the pour,
                // otherwise 3; addedScores resets when the drink is no longer empty.
                GlobalStatsLib.GlobalStats.Scores += hasThings ? 1 : 3;
                addedScores = true;
            }
            hasThings = false;

            if (isShaked)
            {
                Fill();
            }

            if (Input.GetKeyDown(KeyCode.F))
            {
                Fill();
            }
        }
        else
        {
            if(!hasThings && !isEmpty)
            {
                // hasThings stays true once any Thing object exists while the drink is not empty.
                if(GameObject.FindObjectsOfType<Thing>().Length > 0)
                {
                    hasThings = true;
                }
            }
            addedScores = false;
        }
    }

    /// <summary>
    /// Instantiates each entry whose thing is null at its prefab's pose and plays thingsSound once
    /// if at least one was spawned.
    /// </summary>
    void CheckThings()
    {
        bool has = false; // true - хоть одна вещь заспавнилась
        foreach (Things t in things)
        {
            if (t.thing == null)
            {
                t.thing = Instantiate(t.prefab, t.prefab.transform.position, t.prefab.transform.rotation);
                t.thing.SetActive(true);
                has = true;
            }
        }
        if (has && thingsSound != null)
        {
            inAudioSource.PlayOneShot(thingsSound);
        }
    }

    [System.Serializable]
    public class Things
    {
        public GameObject prefab;
        [HideInInspector]
        public GameObject thing;
    }
    #endregion

    #region Shaking detection

    /// <summary>
    /// Settings for the shake low-pass filter.
    /// </summary>
    float accelerometerUpdateInterval = 1.0f / 60.0f;
    float lowPassKernelWidthInSeconds = 1.0f;
    float shakeDetectionThreshold = 2.0f;

    Vector3 lowPassValue = Vector3.zero;
    float angleVelocity;
    float lowPassFilterFactor;
    Vector3 acceleration;
    Vector3 deltaAcceleration;
    bool isShaked;
    public bool addedScores;

    void UpdateShaking()
    {
        #region iOS

        acceleration = Input.acceleration;

        // Slowly tracks the steady part of the acceleration (gravity), so the difference below
        // holds only sudden movement.
        lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);

        deltaAcceleration = acceleration - lowPassValue;

        // True when the sudden part has magnitude 2 or more; Filling uses this to start a refill.
        isShaked = deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold;

        if (isShaked && !shakeAudioSource.isPlaying)
        {
            // The shake sound is played only when the drink is more than 30% full.
            if (relativeSpace > 0.3f)
            {
                shakeAudioSource.Play();
            }

        }

        #endregion
    }

    #endregion

    /// <summary>
    /// Set while a Thing is present and read by the scoring in Filling.
    /// </summary>
    private bool hasThings = false;
}
