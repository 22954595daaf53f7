/*
 * Plays an ordered sequence of tween steps (move, rotate, scale, colour and wait) on Unity
 * objects, forward or in reverse, with optional looping. GarvanexTransformEffect merges the
 * selected per-kind lists into m_mainLine sorted by ID, then starts them group by group. Each
 * Effect runs its own coroutine on the component, and when a group's leader finishes, its
 * nextEffectEvent calls back into the component to start the next group or end the run. The
 * component owns the shared state index, nowIndex and isplaying, which PlayEffect, the group
 * starters and AftorPlaying update in turn. Steps can also call methods by reflection through the
 * nested Event class before and after they play.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Cinemachine;
using UnityEngine.Events;
using System.Reflection;

public class GarvanexTransformEffect : MonoBehaviour
{
    /// <summary>
    /// Tests whether the flag hasEnum is set in value by peeling off the highest remaining power of
    /// two on each pass. Zero means no flag and -1 (Everything) matches anything. Other negative
    /// values skip the loop and give false. A positive value never matches a request for Everything
    /// itself.
    /// </summary>
    static public bool HasEnum(EffectElement value, EffectElement hasEnum)
    {
        int surplus = (int)value;

        if (surplus == 0) return false;
        if (surplus == -1) return true;

        int Exponent;
        while (surplus > 0)
        {
            Exponent = 0;
            // Counts up to the first power above surplus, so after the decrement 2^Exponent is the
            // highest set bit. For Move|Scale (5) it stops at 3 and steps back to 2 (value 4),
            // matching Scale. Asked for Move, it subtracts 4 and matches 1 on the next pass.
            while (Mathf.Pow(2, Exponent) <= surplus)
            {
                Exponent++;
            }
            Exponent--;

            if ((int)Mathf.Pow(2, Exponent) == (int)hasEnum)
            {
                return true;
            }
            else
            {
                surplus = surplus - (int)Mathf.Pow(2, Exponent);
            }
        }

        return false;
    }

    /// <summary>
    /// Returns a constant label and holds no state.
    /// </summary>
    public static string Version
    {
        get
        {
            return "LTE版本: 2.1.0";
        }
    }

    [SerializeField]
    Transform m_effectObj;
    [SerializeField]
    bool m_playIsOnAwake;
    [SerializeField]
    bool m_playIsOnEnable;
    /// <summary>
    /// Read by AftorPlaying when a run ends. None stops, Loop replays in the InvertedByAutoPlay
    /// direction, and Ping_Pang replays opposite to the run that just ended.
    /// </summary>
    public LoopType loop;
    /// <summary>
    /// Flags choosing which of the five lists RebuildMainLine merges. A list left out is neither
    /// played nor snapped by StopAndToEnd.
    /// </summary>
    public EffectElement effectElement;

    [SerializeField]
    public List<ScaleEffect> m_scaleEffects;
    public bool ins_showScaleEffectBox;
    [SerializeField]
    public List<MoveEffect> m_moveEffects;
    public bool ins_showmoveEffectBox;
    [SerializeField]
    public List<RotationEffect> m_rotationEffects;
    public bool ins_showrotationEffectBox;
    [SerializeField]
    public List<WaitEffect> m_waitEffects;
    public bool ins_showwaitEffectBox;
    [SerializeField]
    public List<ColorEffect> m_colorEffects;
    public bool ins_showcolorEffectBox;

    /// <summary>
    /// These two switches gate beforePlayingEvent and aftorPlayingEvent. An event whose switch is
    /// off is skipped even when it has listeners.
    /// </summary>
    public bool ins_beforePlayingTheEffectEvent;
    public bool ins_afterPlayingTheEffectEvent;
    public UnityEvent beforePlayingEvent;
    public UnityEvent aftorPlayingEvent;

    bool isplaying;

    /// <summary>
    /// Direction of the current or last run, written by PlayEffect. AftorPlaying reads it to pick
    /// the end event and, for Ping_Pang, the next direction.
    /// </summary>
    public bool Inverted = true;
    /// <summary>
    /// Direction used by Start, OnEnable and the Loop mode.
    /// </summary>
    public bool InvertedByAutoPlay;
    /// <summary>
    /// Merged, ID-sorted steps of the run, rebuilt on every PlayEffect and by HasRepeatID.
    /// </summary>
    public List<Effect> m_mainLine;
    /// <summary>
    /// Positions in m_mainLine of the group now playing. In forward play the leader is first; in
    /// reverse it is last, after the flagged effects.
    /// </summary>
    public List<int> nowIndex;
    /// <summary>
    /// Position in m_mainLine where the next group begins. Reverse play also relies on index - 1
    /// being the current leader.
    /// </summary>
    int index;

    public Transform EffectObj
    {
        get { return m_effectObj; }
        set { m_effectObj = value; }
    }
    public bool PlayIsOnAwake
    {
        get { return m_playIsOnAwake; }
        set { m_playIsOnAwake = value; }
    }
    public bool PlayIsOnEnable
    {
        get { return m_playIsOnEnable; }
        set { m_playIsOnEnable = value; }
    }
    /// <summary>
    /// When true, reverse play still raises the before event at the start and the after event at
    /// the end. When false the two swap, so a reverse run opens with aftorPlayingEvent and closes
    /// with beforePlayingEvent.
    /// </summary>
    public bool InvertedABEvent { get; set; }

    public bool IsPlaying
    {
        get
        {
            return isplaying;
        }
    }
    /// <summary>
    /// Effect coroutines hold their progress while this is true, yielding one frame at a time.
    /// </summary>
    public bool Pause { get; set; }

    /// <summary>
    /// Halts every coroutine on this component. That includes the effect coroutines, because each
    /// effect starts them through this component. Targets stay where they were and no end events
    /// fire.
    /// </summary>
    public void Stop()
    {
        StopAllCoroutines();
        isplaying = false;
        index = 0;
    }
    /// <summary>
    /// Snaps each effect of the group in nowIndex to its progress-1 state through ToEnd. Groups
    /// already finished keep their state and groups not yet started are left untouched. No end
    /// events or nextEffectEvent fire. Wait steps have nothing to snap.
    /// </summary>
    public void StopAndToEnd()
    {
        if (!isplaying) return;

        StopAllCoroutines();

        foreach (var item in nowIndex)
        {
            m_mainLine[item].ToEnd();
        }

        isplaying = false;
        index = 0;
    }

    /// <summary>
    /// Concatenates the enabled lists in the fixed order scale, move, rotation, wait, colour, then
    /// sorts by ID: ascending when positive, descending otherwise. List.Sort is not stable, so
    /// effects sharing an ID may come out in any order. Null lists are replaced with empty ones so
    /// later code can use them.
    /// </summary>
    private void RebuildMainLine(bool positive)
    {
        if (m_mainLine == null)
        {
            m_mainLine = new List<Effect>();
        }
        else
        {
            m_mainLine.Clear();
        }

        if (m_scaleEffects == null) m_scaleEffects = new List<ScaleEffect>();
        if (m_moveEffects == null) m_moveEffects = new List<MoveEffect>();
        if (m_rotationEffects == null) m_rotationEffects = new List<RotationEffect>();
        if (m_waitEffects == null) m_waitEffects = new List<WaitEffect>();
        if (m_colorEffects == null) m_colorEffects = new List<ColorEffect>();

        if (HasEnum(effectElement, EffectElement.Scale)) m_mainLine.AddRange(m_scaleEffects.ToArray());
        if (HasEnum(effectElement, EffectElement.Move)) m_mainLine.AddRange(m_moveEffects.ToArray());
        if (HasEnum(effectElement, EffectElement.Rotation)) m_mainLine.AddRange(m_rotationEffects.ToArray());
        if (HasEnum(effectElement, EffectElement.Wait)) m_mainLine.AddRange(m_waitEffects.ToArray());
        if (HasEnum(effectElement, EffectElement.Color)) m_mainLine.AddRange(m_colorEffects.ToArray());

        // Example: IDs 3, 1, 2 give 1, 2, 3 when positive and 3, 2, 1 otherwise. The comparer
        // returns 0 only for equal IDs.
        m_mainLine.Sort((Effect a, Effect b) =>
        {
            if (a.ID > b.ID)
            {
                if (positive) return 1;
                else return -1;
            }
            else if (a.ID < b.ID)
            {
                if (positive) return -1;
                else return 1;
            }
            return 0;
        });


        // nowIndex is emptied so StopAndToEnd cannot snap effects by positions from the previous
        // line.
        if (nowIndex == null)
        {
            nowIndex = new List<int>();
        }
        else
        {
            nowIndex.Clear();
        }
    }

    /// <summary>
    /// Reports whether two effects in the line share an ID. It depends on the sort in RebuildMainLine, which
    /// places equal IDs next to each other. It also rebuilds m_mainLine and clears nowIndex as a
    /// side effect.
    /// </summary>
    public bool HasRepeatID()
    {
        // While a run is active it rebuilds in that run's direction, since the running groups keep
        // indexing into m_mainLine.
        if (isplaying)
        {
            RebuildMainLine(!Inverted);
        }
        else
        {
            RebuildMainLine(true);
        }

        // Equal IDs are adjacent after the sort, so one pass over neighbours is enough. A line of
        // zero or one effect gives false.
        for (int i = 0; i < m_mainLine.Count - 1; i++)
        {
            if (m_mainLine[i].ID == m_mainLine[i + 1].ID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Starts a run unless one is already active; a call during a run is ignored, not queued. The
    /// sequence advances only through callbacks. With no effects selected, no group starts,
    /// AftorPlaying never runs, and IsPlaying stays true until Stop or StopAndToEnd.
    /// </summary>
    public void PlayEffect(bool inverted = false)
    {
        if (isplaying) return;

        Inverted = inverted;

        // Forward play sorts by ascending ID and reverse by descending, so reverse steps run last
        // to first.
        RebuildMainLine(!inverted);

        // Set before any effect starts. A chain of zero-length steps can reach AftorPlaying inside
        // this call, and AftorPlaying clears the flag again.
        isplaying = true;

        if (inverted)
        {
            if (InvertedABEvent)
            {
                if (ins_beforePlayingTheEffectEvent)
                {
                    beforePlayingEvent.Invoke();
                }
            }
            else
            {
                if (ins_afterPlayingTheEffectEvent)
                {
                    aftorPlayingEvent.Invoke();
                }
            }

            index = 0;
            PlayInvertedEffect();

        }
        else
        {
            if (ins_beforePlayingTheEffectEvent)
            {
                beforePlayingEvent.Invoke();
            }

            index = 0;
            PlayNormalEffect();
        }
    }

    /// <summary>
    /// If PlayIsOnEnable is also set, OnEnable has already run on first activation, and this call
    /// returns early while that run is still active.
    /// </summary>
    void Start()
    {
        if (PlayIsOnAwake)
        {
            PlayEffect(InvertedByAutoPlay);
        }
    }
    void OnEnable()
    {
        if (PlayIsOnEnable)
        {
            PlayEffect(InvertedByAutoPlay);
        }
    }


    /// <summary>
    /// Starts the group beginning at index: the effect at index leads, and every directly following
    /// effect flagged PlayAtSameTimeAsBeforeAnim joins it. With IDs 1, 2 (flagged), 3, 4 (flagged)
    /// the groups are {1, 2} then {3, 4}. The flag on a group's first effect is ignored. Only the
    /// leader's end advances the chain, so a follower that runs longer overlaps the next group.
    /// </summary>
    void PlayNormalEffect()
    {
        if (m_mainLine.Count > index)
        {
            nowIndex.Clear();
            nowIndex.Add(index);
            int i = index + 1;
            for (; i < m_mainLine.Count; i++)
            {
                // Followers start here, before the leader, so their start events fire first.
                if (m_mainLine[i].PlayAtSameTimeAsBeforeAnim)
                {
                    m_mainLine[i].PlayEffect(this);
                    nowIndex.Add(i);
                }
                else
                {
                    break;
                }
            }

            // RemoveAllListeners drops only listeners added from code. Listeners set in the
            // Inspector on nextEffectEvent still fire when the leader ends.
            m_mainLine[index].nextEffectEvent.RemoveAllListeners();
            // i is the first unflagged position, the next leader, or Count when the line is used
            // up. It decides whether the leader hands over to the next group or ends the run.
            if (m_mainLine.Count > i)
            {
                m_mainLine[index].nextEffectEvent.AddListener(PlayNormalEffect);
            }
            else
            {
                m_mainLine[index].nextEffectEvent.AddListener(AftorPlaying);
            }
            index = i;
            // The leader starts last, once its listener is wired, so a zero-length leader that
            // finishes inside PlayEffect still moves the chain on.
            m_mainLine[nowIndex[0]].PlayEffect(this);
        }
    }

    void PlayInvertedEffect()
    {
        if (m_mainLine.Count > index)
        {
            nowIndex.Clear();
            int i = index;
            for (; i < m_mainLine.Count; i++)
            {
                if (m_mainLine[i].PlayAtSameTimeAsBeforeAnim)
                {
                    nowIndex.Add(i);
                }
                else
                {
                    break;
                }
            }
            if (i < m_mainLine.Count)
            {
                nowIndex.Add(i);
            }

            // Moves index past the leader. WaitDeltaT uses index - 1 to reach the leader when it
            // hooks up the next step. When the flagged run reaches the end, its last item leads.
            index = Mathf.Min(i + 1, m_mainLine.Count);

            // A copy is passed because the coroutine sorts its list and the next group clears the
            // field. The field keeps the leader last for StopAndToEnd.
            StartCoroutine(WaitDeltaT(new List<int>(nowIndex)));
        }
    }
    /// <summary>
    /// Staggers the group's starts so that all of them finish together, mirroring forward play
    /// where they start together. It orders the effects by estimated duration, longest first, and
    /// waits the difference before each next start. Durations of 2, 1.5 and 0.5 seconds start at 0,
    /// 0.5 and 1.5 seconds, and all end at 2.
    /// </summary>
    IEnumerator WaitDeltaT(List<int> nowIndex)
    {
        // Sorting the parameter, which shadows the field nowIndex, leaves the field's order
        // unchanged.
        nowIndex.Sort((int a, int b) =>
        {
            // Durations are estimated with this frame's unscaled deltaTime, which stays above 0
            // while time scale is 0, so the offsets assume later frames run at the same rate.
            if (m_mainLine[a].GetTime(Time.unscaledDeltaTime) > m_mainLine[b].GetTime(Time.unscaledDeltaTime))
            {
                return -1;
            }
            else if (m_mainLine[a].GetTime(Time.unscaledDeltaTime) < m_mainLine[b].GetTime(Time.unscaledDeltaTime))
            {
                return 1;
            }

            return 0;
        });

        // The chain continues from the leader's finish event, which is the effect at index - 1.
        // It is wired before any effect starts, so a zero-length leader still moves it on.
        m_mainLine[index - 1].nextEffectEvent.RemoveAllListeners();
        // index equals Count once the last group is taken, so the leader then ends the run instead
        // of starting another group.
        if (m_mainLine.Count > index)
        {
            m_mainLine[index - 1].nextEffectEvent.AddListener(PlayInvertedEffect);
        }
        else
        {
            m_mainLine[index - 1].nextEffectEvent.AddListener(AftorPlaying);
        }

        for (int i = 0; i < nowIndex.Count; i++)
        {
            // Passing true plays the effect in reverse, so GetPro runs its curves from 1 down to
            // 0.
            m_mainLine[nowIndex[i]].PlayEffect(this, true);
            if (i + 1 < nowIndex.Count)
            {
                // The longest-first order keeps each wait at zero or above.
                yield return new WaitForSeconds(m_mainLine[nowIndex[i]].GetTime(Time.unscaledDeltaTime) - m_mainLine[nowIndex[i + 1]].GetTime(Time.unscaledDeltaTime));
            }
        }
    }

    /// <summary>
    /// Ends a run when the last group's leader finishes. It raises the end event, chosen to mirror
    /// the start event in PlayEffect, then clears the run state and applies loop.
    /// </summary>
    void AftorPlaying()
    {
        if (Inverted)
        {
            if (InvertedABEvent)
            {
                if (ins_afterPlayingTheEffectEvent)
                {
                    aftorPlayingEvent.Invoke();
                }
            }
            else
            {
                if (ins_beforePlayingTheEffectEvent)
                {
                    beforePlayingEvent.Invoke();
                }
            }
        }
        else
        {
            if (ins_afterPlayingTheEffectEvent)
            {
                aftorPlayingEvent.Invoke();
            }
        }


        // State is cleared before looping so the PlayEffect calls below are not rejected as
        // already playing. The new run starts in the same frame, inside the leader's end callback.
        isplaying = false;
        index = 0;

        switch (loop)
        {
            case LoopType.None:
                break;
            case LoopType.Loop:
                PlayEffect(InvertedByAutoPlay);
                break;
            case LoopType.Ping_Pang:
                // Ping_Pang flips the direction on each run: forward, reverse, forward, and so on.
                PlayEffect(!Inverted);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Clearing isplaying here lets a later OnEnable autoplay; without it PlayEffect would return
    /// early.
    /// </summary>
    void OnDisable()
    {
        Stop();
    }

    /// <summary>
    /// Writes the ID and name of the effect at position i through print; -1 writes the tag alone.
    /// Any other i must be a valid position in m_mainLine.
    /// </summary>
    public void _________Before(int i)
    {
        if (i == -1)
        {
            print(" - Before");
            return;
        }
        print(m_mainLine[i].ID + " - " + m_mainLine[i].Name + " - Before");
    }
    public void _________After(int i)
    {
        if (i == -1)
        {
            print(" - After");
            return;
        }
        print(m_mainLine[i].ID + " - " + m_mainLine[i].Name + " - After");
    }

    /// <summary>
    /// Serialisable description of one method call by reflection: a GameObject, the short class
    /// name of a component on it, and a method name. Up to four arguments are described, with their
    /// types named in typeNames and their values held in per-kind slot arrays at the same position.
    /// </summary>
    [System.Serializable]
    public class Event
    {
        public GameObject gameObject;
        public string className;
        public int argCount;
        public string funcName;
        /// <summary>
        /// Filled from typeNames on each Invoke, one entry per argument position.
        /// </summary>
        public Type[] types;
        [SerializeField]
        public List<string> typeNames;

        [SerializeField]
        UnityEngine.Object[] objPars;
        /// <summary>
        /// Each slot getter guarantees exactly four entries. A null or wrongly sized array, for
        /// example one of length 3, is replaced by a fresh array of four and its old values are
        /// lost. The other four slot properties follow the same rule.
        /// </summary>
        [SerializeField]
        public UnityEngine.Object[] ObjPars
        {
            get
            {
                if (objPars == null || objPars.Length != 4)
                {
                    objPars = new UnityEngine.Object[4];
                }
                return objPars;
            }
            set
            {
                objPars = value;
            }
        }

        [SerializeField]
        long[] intPars;
        [SerializeField]
        public long[] IntPars
        {
            get
            {
                if (intPars == null || intPars.Length != 4)
                {
                    intPars = new long[4];
                }
                return intPars;
            }
            set
            {
                intPars = value;
            }
        }

        [SerializeField]
        double[] doublePars;
        [SerializeField]
        public double[] DoublePars
        {
            get
            {
                if (doublePars == null || doublePars.Length != 4)
                {
                    doublePars = new double[4];
                }
                return doublePars;
            }
            set
            {
                doublePars = value;
            }
        }

        [SerializeField]
        string[] stringPars;
        [SerializeField]
        public string[] StringPars
        {
            get
            {
                if (stringPars == null || stringPars.Length != 4)
                {
                    stringPars = new string[4];
                }
                return stringPars;
            }
            set
            {
                stringPars = value;
            }
        }

        [SerializeField]
        bool[] boolPars;
        [SerializeField]
        public bool[] BoolPars
        {
            get
            {
                if (boolPars == null || boolPars.Length != 4)
                {
                    boolPars = new bool[4];
                }
                return boolPars;
            }
            set
            {
                boolPars = value;
            }
        }

        /// <summary>
        /// Calls funcName on every component of gameObject whose type's short name equals
        /// className, so two matching components both receive the call. Nothing happens when the
        /// object, class name or method name is missing, or when no public method of that name
        /// exists.
        /// </summary>
        public void Invoke()
        {
            if (gameObject == null || string.IsNullOrEmpty(className) || string.IsNullOrEmpty(funcName)) return;

            foreach (Component component in gameObject.GetComponents<Component>())
            {
                if (component.GetType().Name.Equals(className))
                {
                    // Only the text before '(' is kept, so a stored name such as Foo(int) calls
                    // Foo.
                    string localFuncName = funcName.Split('(')[0];
                    // Only the first argCount slots are filled. A parameter type not covered below
                    // leaves its argument null.
                    System.Object[] localArgs = new System.Object[argCount];
                    if (types == null) types = new Type[4];
                    if (typeNames != null)
                    {
                        for (int i = 0; i < typeNames.Count; i++)
                        {
                            // Type names are resolved again on every call, which scans the loaded
                            // assemblies.
                            types[i] = FindType(typeNames[i]);
                        }
                    }
                    for (int i = 0; i < argCount; i++)
                    {
                        // Every type derived from UnityEngine.Object, such as Transform, Sprite or a
                        // MonoBehaviour subclass, takes the object slot.
                        if (typeof(UnityEngine.Object).IsAssignableFrom(types[i]))
                        {
                            localArgs[i] = objPars[i];

                        }
                        else if (types[i].IsEnum)
                        {
                            // Enum arguments are passed as the stored long value, as the enum.
                            localArgs[i] = Enum.ToObject(types[i], intPars[i]);
                        }
                        else if (types[i] == typeof(int) || types[i] == typeof(long))
                        {
                            // Convert.ChangeType throws OverflowException when a stored long is
                            // outside the int range for an int parameter.
                            localArgs[i] = Convert.ChangeType(intPars[i], types[i]);
                        }
                        else if (types[i] == typeof(double) || types[i] == typeof(float))
                        {
                            // Float parameters also receive the stored double, converted to float.
                            localArgs[i] = Convert.ChangeType(doublePars[i], types[i]);

                        }
                        else if (types[i] == typeof(string))
                        {
                            localArgs[i] = stringPars[i];
                        }
                        else if (types[i] == typeof(bool))
                        {
                            localArgs[i] = boolPars[i];
                        }
                    }

                    MethodInfo method;
                    // Type.GetMethod(string) finds a public method by name alone and throws
                    // AmbiguousMatchException for overloaded names. Invoke throws if the argument
                    // count or types do not fit the parameters.
                    if ((method = component.GetType().GetMethod(localFuncName)) != null)
                    {
                        method.Invoke(component, localArgs);
                    }
                }
            }
        }

        #region 代码查找类型

        /// <summary>
        /// First tries an exact full-name lookup in each loaded assembly, which needs the
        /// namespace, as in UnityEngine.Transform. Failing that, it scans every type for a matching
        /// short name such as Transform and returns the first one in assembly order. Returns null
        /// when neither pass matches.
        /// </summary>
        public Type FindType(string typeName)
        {
            Type type = null;
            Assembly[] AssemblyArray = AppDomain.CurrentDomain.GetAssemblies();
            int length = AssemblyArray.Length;

            for (int i = 0; i < length; i++)
            {
                type = AssemblyArray[i].GetType(typeName);
                if (type != null)
                {
                    return type;
                }
            }

            for (int i = 0; i < length; i++)
            {
                Type[] TypesArray = AssemblyArray[i].GetTypes();
                for (int j = 0, max = TypesArray.Length; j < max; j++)
                {
                    if (TypesArray[j].Name.Equals(typeName))
                    {
                        return TypesArray[j];
                    }
                }
            }
            return type;
        }

        #endregion
    }
    /// <summary>
    /// Base of one step in the sequence. Subclasses implement PlayEffect, which starts a coroutine
    /// on the owning component, and ToEnd, which jumps to the progress-1 state. The shared helpers
    /// turn elapsed time into progress and progress into values. A step that finishes calls
    /// CallEndEvent, which raises nextEffectEvent for the component.
    /// </summary>
    [Serializable]
    public abstract class Effect
    {
        #region 变量
        public bool ShowInspector;
        [SerializeField]
        protected int m_ID;
        [SerializeField]
        protected string m_Name;
        /// <summary>
        /// Owning component, set on each PlayEffect. The coroutines read its Pause flag.
        /// </summary>
        protected GarvanexTransformEffect context;


        /// <summary>
        /// Chooses which of the five component fields below a colour step drives.
        /// </summary>
        public ObjType m_effectObjType;
        public Graphic m_effectObjByGraphic;
        public Shadow m_effectObjByShadow;
        public MeshRenderer m_effectObjByMeshMat;
        public TextMesh m_effectObjByTextMesh;
        public SpriteRenderer m_effectObjBySpriteRenderer;
        [SerializeField]
        protected Transform m_effectObj;
        public enum ObjType
        {
            Graphic,
            Shadow,
            MeshMat,
            TextMesh,
            SpriteRenderer
        }

        /// <summary>
        /// Vec animates from StartVec by EndVec - StartVec. Tran takes that offset from the two
        /// marker transforms but still starts at StartVec.
        /// </summary>
        public VecType vecType;
        public enum VecType
        {
            Vec,
            Tran,
        }
        public Transform ins_StartTran;
        public Transform ins_EndTran;
        public Vector3 StartVec;
        public Vector3 EndVec;
        public Color StartColor;
        public Color EndColor;
        [Header("时间")]
        public float m_Time = 1;
        /// <summary>
        /// For move, rotation, scale and colour steps, each frame adds m_SpeedAnimCurve(progress) *
        /// deltaTime to dur. A curve value of 2 plays twice as fast, and 0 stalls the step.
        /// </summary>
        public bool isUseSpeed;
        /// <summary>
        /// Progress counter written by the running coroutine and reset to 0 at each start.
        /// </summary>
        public float dur;
        public AnimationCurve m_SpeedAnimCurve;
        [Header("XYZ动画曲线")]
        public bool ctrlX = true;
        public bool ctrlY = true;
        public bool ctrlZ = true;
        public bool ctrlW = true;
        public AnimCuveType animCuveType;
        public BezierSpline bezierSpline;
        public CinemachinePath bezierHasRotate;
        public AnimationCurve AnimCurveForX;
        public AnimationCurve AnimCurveForY;
        public AnimationCurve AnimCurveForZ;
        public AnimationCurve AnimCurveForW;

        [Header("与上一动画同时播放?")]
        public bool PlayAtSameTimeAsBeforeAnim;

        public bool InvertedABEvent;
        public bool ins_beforePlayingTheEffectEvent;
        public bool ins_afterPlayingTheEffectEvent;
        public List<Event> beforePlayingTheEffectEvent;
        public List<Event> afterPlayingTheEffectEvent;

        /// <summary>
        /// Raised at the end of CallEndEvent. The component wires group leaders to it to advance
        /// the sequence.
        /// </summary>
        public UnityEvent nextEffectEvent;
        #endregion

        #region 接口函数
        public int ID
        {
            get
            {
                return m_ID;
            }
            set
            {
                m_ID = value;
            }
        }
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }
        public Transform EffectObj
        {
            get { return m_effectObj; }
            set { m_effectObj = value; }
        }
        /// <summary>
        /// Set by PlayEffect. It flips progress in GetPro and swaps event roles in CallStartEvent
        /// and CallEndEvent.
        /// </summary>
        protected bool Inverted { get; set; }

        public abstract void PlayEffect(GarvanexTransformEffect content, bool inverted = false);
        public abstract void ToEnd();
        #endregion

        /// <summary>
        /// Estimates real seconds by replaying the coroutine loop with a fixed frame time. With
        /// m_Time 1, no speed curve and deltaTime 0.25, dur steps 0.25, 0.5, 0.75, 1.0, 1.25 and
        /// stops after passing m_Time, giving 1.25. A constant speed of 0.5 takes nine steps,
        /// giving 2.25. Returns 0 when m_Time is 0, and -1 when the speed curve reaches 0, where
        /// playback would stall.
        /// </summary>
        public virtual float GetTime(float deltaTime)
        {
            float localDur = 0f;
            float realTime = 0f;
            while (localDur <= m_Time && m_Time != 0)
            {
                if (isUseSpeed)
                {
                    localDur += m_SpeedAnimCurve.Evaluate(GetPro(localDur, m_Time)) * deltaTime;
                }
                else
                {
                    localDur += deltaTime;
                }

                realTime += deltaTime;
                if (isUseSpeed && m_SpeedAnimCurve.Evaluate(GetPro(localDur, m_Time)) == 0)
                {
                    return -1;
                }
            }

            return realTime;
        }

        #region 逻辑函数
        /// <summary>
        /// Reads the colour the chosen component shows now. MeshMat reads renderer.material, which
        /// gives that renderer its own material instance. Only values outside ObjType fall through
        /// to white.
        /// </summary>
        protected Color GetNowColor()
        {
            switch (m_effectObjType)
            {
                case ObjType.Graphic:
                    return m_effectObjByGraphic.color;
                case ObjType.Shadow:
                    return m_effectObjByShadow.effectColor;
                case ObjType.MeshMat:
                    return m_effectObjByMeshMat.material.color;
                case ObjType.TextMesh:
                    return m_effectObjByTextMesh.color;
                case ObjType.SpriteRenderer:
                    return m_effectObjBySpriteRenderer.color;
            }
            return Color.white;
        }
        /// <summary>
        /// Turns elapsed dur into progress for the curves: dur 0.25 of time 1 gives 0.25 forward
        /// and 0.75 in reverse. On the last frame dur may pass time, so progress can go slightly
        /// above 1 or below 0.
        /// </summary>
        protected float GetPro(float dur, float time)
        {
            if (Inverted)
            {
                return 1f - (dur / time);
            }
            else
            {
                return dur / time;
            }
        }
        /// <summary>
        /// In AnimCurve mode each enabled axis is start + its own curve(value) * offset, and
        /// disabled axes keep defaultVec, the target's current value. In SyncAnimCurve mode the X
        /// curve drives all three axes and the ctrl flags are ignored: start (0,0,0), offset
        /// (10,4,0) and curveX(0.5) = 0.5 give (5,2,0). Other modes return Vector3.zero.
        /// </summary>
        protected Vector3 CalculationVector(Vector3 startVec, Vector3 lookAtVec, float value, Vector3 defaultVec)
        {
            Vector3 result = Vector3.zero;
            if (animCuveType == AnimCuveType.AnimCurve)
            {
                if (ctrlX)
                    result.x = startVec.x + AnimCurveForX.Evaluate(value) * lookAtVec.x;
                else
                    result.x = defaultVec.x;

                if (ctrlY)
                    result.y = startVec.y + AnimCurveForY.Evaluate(value) * lookAtVec.y;
                else
                    result.y = defaultVec.y;

                if (ctrlZ)
                    result.z = startVec.z + AnimCurveForZ.Evaluate(value) * lookAtVec.z;
                else
                    result.z = defaultVec.z;
            }
            else if (animCuveType == AnimCuveType.SyncAnimCurve)
            {
                result = startVec + AnimCurveForX.Evaluate(value) * lookAtVec;
            }
            return result;

        }
        /// <summary>
        /// Colour counterpart of the vector version over r, g, b and a, with ctrlW gating alpha.
        /// Channels switched off keep the current colour from GetNowColor. Other modes return
        /// white. Unity Color arithmetic does not clamp, so curves going past 1 give channels
        /// outside 0 to 1.
        /// </summary>
        protected Color CalculationVector(Color startVec, Color lookAtVec, float value)
        {
            Color result = Color.white;
            Color nowColor = GetNowColor();

            if (animCuveType == AnimCuveType.AnimCurve)
            {
                if (ctrlX)
                    result.r = startVec.r + AnimCurveForX.Evaluate(value) * lookAtVec.r;
                else
                    result.r = nowColor.r;

                if (ctrlY)
                    result.g = startVec.g + AnimCurveForY.Evaluate(value) * lookAtVec.g;
                else
                    result.g = nowColor.g;

                if (ctrlZ)
                    result.b = startVec.b + AnimCurveForZ.Evaluate(value) * lookAtVec.b;
                else
                    result.b = nowColor.b;

                if (ctrlW)
                    result.a = startVec.a + AnimCurveForW.Evaluate(value) * lookAtVec.a;
                else
                    result.a = nowColor.a;

            }
            else if (animCuveType == AnimCuveType.SyncAnimCurve)
            {
                result = startVec + AnimCurveForX.Evaluate(value) * lookAtVec;
            }
            return result;
        }

        /// <summary>
        /// Forward runs the before list. Reverse runs the before list when InvertedABEvent is set
        /// and the after list otherwise. Entries are invoked in list order.
        /// </summary>
        protected virtual void CallStartEvent()
        {
            if (Inverted)
            {
                if (InvertedABEvent)
                {
                    if (ins_beforePlayingTheEffectEvent)
                    {
                        foreach (var item in beforePlayingTheEffectEvent)
                        {
                            item.Invoke();
                        }
                    }
                }
                else
                {
                    if (ins_afterPlayingTheEffectEvent)
                    {
                        foreach (var item in afterPlayingTheEffectEvent)
                        {
                            item.Invoke();
                        }
                    }
                }
            }
            else
            {
                if (ins_beforePlayingTheEffectEvent)
                {
                    foreach (var item in beforePlayingTheEffectEvent)
                    {
                        item.Invoke();
                    }
                }
            }
        }
        /// <summary>
        /// Mirror of CallStartEvent for the end. It then raises nextEffectEvent, which is how the
        /// component learns a leader is done; the next group may start inside this call.
        /// </summary>
        protected virtual void CallEndEvent()
        {
            if (Inverted)
            {
                if (InvertedABEvent)
                {
                    if (ins_afterPlayingTheEffectEvent)
                    {
                        foreach (var item in afterPlayingTheEffectEvent)
                        {
                            item.Invoke();
                        }

                    }
                }
                else
                {
                    if (ins_beforePlayingTheEffectEvent)
                    {
                        foreach (var item in beforePlayingTheEffectEvent)
                        {
                            item.Invoke();
                        }
                    }
                }
            }
            else
            {
                if (ins_afterPlayingTheEffectEvent)
                {
                    foreach (var item in afterPlayingTheEffectEvent)
                    {
                        item.Invoke();
                    }
                }
            }

            if (nextEffectEvent != null)
            {
                nextEffectEvent.Invoke();
            }
        }
        #endregion
    }
    /// <summary>
    /// Moves the target's localPosition along curves like MoveEffect's curve mode, but does not
    /// activate the target and has no Bezier support. Only the two curve modes start the coroutine.
    /// ToEnd leaves the target as it is.
    /// </summary>
    public class ExpansionEffect : Effect
    {
        public ExpansionEffect()
        {
            m_Name = "Expansion Effect Item";
        }

        public override void PlayEffect(GarvanexTransformEffect content, bool inverted = false)
        {
            context = content;

            //初始化
            if (!m_effectObj)
            {
                m_effectObj = content.EffectObj;
            }

            Inverted = inverted;

            CallStartEvent();

            switch (animCuveType)
            {
                case AnimCuveType.AnimCurve:
                case AnimCuveType.SyncAnimCurve:
                    content.StartCoroutine(PlayAnimCurveEffect());
                    break;
            }
        }



        IEnumerator PlayAnimCurveEffect()
        {
            dur = 0;
            while (dur <= m_Time && m_Time != 0)
            {
                if (context.Pause)
                {
                    yield return 0;
                }
                else
                {
                    Vector3 lookAtVec = Vector3.zero;
                    if (vecType == VecType.Vec)
                    {
                        lookAtVec = EndVec - StartVec;
                    }
                    else if (vecType == VecType.Tran)
                    {
                        lookAtVec = ins_EndTran.position - ins_StartTran.position;
                    }

                    if (isUseSpeed)
                    {
                        dur += m_SpeedAnimCurve.Evaluate(GetPro(dur, m_Time)) * Time.deltaTime;
                    }
                    else
                    {
                        dur += Time.deltaTime;
                    }

                    m_effectObj.localPosition = CalculationVector(StartVec, lookAtVec, GetPro(dur, m_Time), m_effectObj.localPosition);

                    yield return null;

                }
            }

            CallEndEvent();
        }

        public override void ToEnd()
        {
        }
    }
    /// <summary>
    /// Moves the target by curve offsets from StartVec, along a Bezier spline, or along a
    /// Cinemachine path that also sets rotation, depending on animCuveType.
    /// </summary>
    [Serializable]
    public class MoveEffect : Effect
    {
        public MoveEffect()
        {
            m_Name = "Move Effect Item";
        }

        public override void PlayEffect(GarvanexTransformEffect content, bool inverted = false)
        {
            context = content;

            //初始化
            if (!m_effectObj)
            {
                m_effectObj = content.EffectObj;
            }

            Inverted = inverted;
            CallStartEvent();

            switch (animCuveType)
            {
                case AnimCuveType.AnimCurve:
                case AnimCuveType.SyncAnimCurve:
                    content.StartCoroutine(PlayMoveEffect());
                    break;
                case AnimCuveType.BezierCurve:
                    content.StartCoroutine(PlayMoveEffectForBezier());
                    break;
                case AnimCuveType.BezierHasRotateCurve:
                    content.StartCoroutine(PlayMoveEffectForBezierHasRotate());
                    break;
            }
        }

        /// <summary>
        /// In reverse, ToEnd puts the target at its progress-1 state, where reverse play begins.
        /// This happens before the target is shown and before the start events run.
        /// </summary>
        protected override void CallStartEvent()
        {
            if (Inverted)
            {
                ToEnd();
                m_effectObj.gameObject.SetActive(true);
            }
            else
            {
                m_effectObj.gameObject.SetActive(true);
            }
            base.CallStartEvent();
        }

        /// <summary>
        /// For curve modes this evaluates StartVec + curve(1) * (EndVec - StartVec). With a curve
        /// ending at 1 that is EndVec. For example, StartVec 0 and EndVec 10 give 10.
        /// </summary>
        public override void ToEnd()
        {
            // Bezier mode sets the world position from the spline's point at 1. The rotating path
            // mode uses the full path length.
            if (animCuveType == AnimCuveType.BezierCurve)
            {
                m_effectObj.position = bezierSpline.GetPoint(1);
                return;
            }
            else if (animCuveType == AnimCuveType.BezierHasRotateCurve)
            {
                SetState(bezierHasRotate.PathLength);
                return;
            }

            Vector3 lookAtVec = Vector3.zero;
            if (vecType == VecType.Vec)
            {
                lookAtVec = EndVec - StartVec;
            }
            else if (vecType == VecType.Tran)
            {
                lookAtVec = ins_EndTran.position - ins_StartTran.position;
            }

            // Passing 1 evaluates the curves at their end. In AnimCurve mode, axes switched off
            // keep the current position.
            m_effectObj.localPosition = CalculationVector(StartVec, lookAtVec, 1, m_effectObj.localPosition);

        }

        /// <summary>
        /// Recomputes the offset each frame, so in Tran mode moving the marker transforms during
        /// play changes the path. dur grows before the value is set, so the first frame already
        /// shows some progress and the last may overshoot slightly.
        /// </summary>
        protected IEnumerator PlayMoveEffect()
        {
            dur = 0;
            while (dur <= m_Time && m_Time != 0)
            {
                if (context.Pause)
                {
                    // yield return 0 waits one frame, just as null does, without advancing dur.
                    yield return 0;
                }
                else
                {
                    Vector3 lookAtVec = Vector3.zero;
                    if (vecType == VecType.Vec)
                    {
                        lookAtVec = EndVec - StartVec;
                    }
                    else if (vecType == VecType.Tran)
                    {
                        lookAtVec = ins_EndTran.position - ins_StartTran.position;
                    }

                    if (isUseSpeed)
                    {
                        dur += m_SpeedAnimCurve.Evaluate(GetPro(dur, m_Time)) * Time.deltaTime;
                    }
                    else
                    {
                        dur += Time.deltaTime;
                    }


                    m_effectObj.localPosition = CalculationVector(StartVec, lookAtVec, GetPro(dur, m_Time), m_effectObj.localPosition);

                    yield return null;
                }

            }

            CallEndEvent();
        }

        /// <summary>
        /// The spline parameter is the progress itself, and the result is written to the world
        /// position.
        /// </summary>
        private IEnumerator PlayMoveEffectForBezier()
        {

            dur = 0;
            Vector3 point = Vector3.zero;
            while (dur <= m_Time && m_Time != 0)
            {
                if (context.Pause)
                {
                    yield return null;
                    continue;
                }

                if (isUseSpeed)
                {
                    dur += m_SpeedAnimCurve.Evaluate(GetPro(dur, m_Time)) * Time.deltaTime;
                }
                else
                {
                    dur += Time.deltaTime;
                }
                point = bezierSpline.GetPoint(GetPro(dur, m_Time));

                m_effectObj.position = point;
                yield return null;

            }

            CallEndEvent();
        }
        /// <summary>
        /// Progress scales to a distance along the path: 0.5 on a path 8 units long gives 4.
        /// </summary>
        private IEnumerator PlayMoveEffectForBezierHasRotate()
        {

            dur = 0;
            Vector3 tempVec = Vector3.zero;
            while (dur <= m_Time && m_Time != 0)
            {
                if (context.Pause)
                {
                    yield return null;
                    continue;
                }

                if (isUseSpeed)
                {
                    dur += m_SpeedAnimCurve.Evaluate(GetPro(dur, m_Time)) * Time.deltaTime;
                }
                else
                {
                    dur += Time.deltaTime;
                }

                SetState(GetPro(dur, m_Time) * bezierHasRotate.PathLength);
                yield return null;

            }

            CallEndEvent();
        }

        /// <summary>
        /// NormalizeUnit clamps or wraps pos to the path's range depending on whether the path
        /// loops. The path's position and orientation at that distance are written to the target's
        /// local position and rotation.
        /// </summary>
        private void SetState(float pos)
        {
            float unit = bezierHasRotate.NormalizeUnit(pos, CinemachinePathBase.PositionUnits.Distance);

            m_effectObj.localPosition = bezierHasRotate.EvaluatePositionAtUnit(unit, CinemachinePathBase.PositionUnits.Distance);
            m_effectObj.localRotation = bezierHasRotate.EvaluateOrientationAtUnit(unit, CinemachinePathBase.PositionUnits.Distance);
        }
    }
    /// <summary>
    /// Rotates the target's localEulerAngles by curve offsets from StartVec.
    /// </summary>
    [Serializable]
    public class RotationEffect : Effect
    {
        /// <summary>
        /// Without this flag the raw difference is used, so 10 to 350 turns +340 degrees instead of
        /// -20.
        /// </summary>
        public bool optimalRotation;


        public RotationEffect()
        {
            m_Name = "Rotation Effect Item";
        }

        public override void PlayEffect(GarvanexTransformEffect content, bool inverted = false)
        {
            context = content;

            //初始化
            if (!m_effectObj)
            {
                m_effectObj = content.EffectObj;
            }

            m_effectObj.gameObject.SetActive(true);
            Inverted = inverted;

            CallStartEvent();

            // The Bezier curve modes do not rotate, so the effect ends at once.
            if (animCuveType != AnimCuveType.AnimCurve && animCuveType != AnimCuveType.SyncAnimCurve)
            {
                CallEndEvent();
                return;
            }
            content.StartCoroutine(PlayRotationEffect());

        }

        public override void ToEnd()
        {
            if (animCuveType != AnimCuveType.AnimCurve && animCuveType != AnimCuveType.SyncAnimCurve) return;

            Vector3 lookAtVec = Vector3.zero;
            if (vecType == VecType.Vec)
            {
                lookAtVec = EndVec - StartVec;
            }
            else if (vecType == VecType.Tran)
            {
                // Marker angles come from localEulerAngles, which Unity reports in 0 to 360, so
                // the plain difference can take the long way round.
                lookAtVec = ins_EndTran.localEulerAngles - ins_StartTran.localEulerAngles;
            }

            // ToEnd uses the plain difference even with optimalRotation. StartVec plus either
            // difference lands on the same orientation, since 10 + 340 = 350 and 10 - 20 = -10.
            m_effectObj.localEulerAngles = CalculationVector(StartVec, lookAtVec, 1, m_effectObj.localEulerAngles);

        }

        protected IEnumerator PlayRotationEffect()
        {
            dur = 0;
            Vector3 tempVec = Vector3.zero;
            while (dur <= m_Time && m_Time != 0)
            {
                if (context.Pause)
                {
                    yield return 0;
                }
                else
                {
                    Vector3 lookAtVec = Vector3.zero;
                    // DeltaAngle takes each axis the shortest way, within -180 to 180, so 370 gives
                    // 10, -370 gives -10 and 10 to 350 gives -20.
                    if (optimalRotation)
                    {
                        if (vecType == VecType.Vec)
                        {
                            lookAtVec.x = Mathf.DeltaAngle(StartVec.x, EndVec.x);
                            lookAtVec.y = Mathf.DeltaAngle(StartVec.y, EndVec.y);
                            lookAtVec.z = Mathf.DeltaAngle(StartVec.z, EndVec.z);
                        }
                        else if (vecType == VecType.Tran)
                        {
                            lookAtVec.x = Mathf.DeltaAngle(ins_StartTran.localEulerAngles.x, ins_EndTran.localEulerAngles.x);
                            lookAtVec.y = Mathf.DeltaAngle(ins_StartTran.localEulerAngles.y, ins_EndTran.localEulerAngles.y);
                            lookAtVec.z = Mathf.DeltaAngle(ins_StartTran.localEulerAngles.z, ins_EndTran.localEulerAngles.z);
                        }
                    }
                    else
                    {
                        if (vecType == VecType.Vec)
                        {
                            lookAtVec = EndVec - StartVec;
                        }
                        else if (vecType == VecType.Tran)
                        {
                            lookAtVec = ins_EndTran.localEulerAngles - ins_StartTran.localEulerAngles;
                        }
                    }

                    if (isUseSpeed)
                    {
                        dur += m_SpeedAnimCurve.Evaluate(GetPro(dur, m_Time)) * Time.deltaTime;
                    }
                    else
                    {
                        dur += Time.deltaTime;
                    }

                    m_effectObj.localEulerAngles = CalculationVector(StartVec, lookAtVec, GetPro(dur, m_Time), m_effectObj.localEulerAngles);

                    yield return null;
                }

            }

            CallEndEvent();
        }
    }
    /// <summary>
    /// Scales the target's localScale by curve offsets from StartVec.
    /// </summary>
    [Serializable]
    public class ScaleEffect : Effect
    {

        public ScaleEffect()
        {
            m_Name = "Scale Effect Item";
        }

        public override void PlayEffect(GarvanexTransformEffect content, bool inverted = false)
        {
            context = content;

            Inverted = inverted;

            //初始化
            if (!m_effectObj)
            {
                m_effectObj = content.EffectObj;
            }

            // The Bezier curve modes do not scale, so the effect ends at once, before its start
            // events, and the sequence continues past it.
            if (animCuveType != AnimCuveType.AnimCurve && animCuveType != AnimCuveType.SyncAnimCurve)
            {
                CallEndEvent();
                return;
            }
            m_effectObj.gameObject.SetActive(true);

            CallStartEvent();
            content.StartCoroutine(PlayScaleEffect());
        }

        public override void ToEnd()
        {
            if (animCuveType != AnimCuveType.AnimCurve && animCuveType != AnimCuveType.SyncAnimCurve) return;

            Vector3 lookAtVec = Vector3.zero;
            if (vecType == VecType.Vec)
            {
                lookAtVec = EndVec - StartVec;
            }
            else if (vecType == VecType.Tran)
            {
                lookAtVec = ins_EndTran.localScale - ins_StartTran.localScale;
            }

            m_effectObj.localScale = CalculationVector(StartVec, lookAtVec, 1, m_effectObj.localScale);

        }

        protected IEnumerator PlayScaleEffect()
        {
            dur = 0;

            Vector3 target = EndVec;

            while (dur <= m_Time && m_Time != 0)
            {
                if (context.Pause)
                {
                    yield return 0;
                }
                else
                {
                    Vector3 lookAtVec = Vector3.zero;
                    if (vecType == VecType.Vec)
                    {
                        lookAtVec = EndVec - StartVec;
                    }
                    else if (vecType == VecType.Tran)
                    {
                        lookAtVec = ins_EndTran.localScale - ins_StartTran.localScale;
                    }

                    if (isUseSpeed)
                    {
                        dur += m_SpeedAnimCurve.Evaluate(GetPro(dur, m_Time)) * Time.deltaTime;
                    }
                    else
                    {
                        dur += Time.deltaTime;
                    }

                    m_effectObj.localScale = CalculationVector(StartVec, lookAtVec, GetPro(dur, m_Time), m_effectObj.localScale);
                    yield return null;
                }
            }

            CallEndEvent();

        }
    }
    /// <summary>
    /// Holds the sequence for m_Time seconds of scaled time. It activates the target and raises
    /// events but changes nothing else, and advances by plain deltaTime.
    /// </summary>
    [Serializable]
    public class WaitEffect : Effect
    {
        public WaitEffect()
        {
            m_Name = "Wait Effect Item";
        }

        public override void PlayEffect(GarvanexTransformEffect content, bool inverted = false)
        {
            context = content;

            //初始化
            if (!m_effectObj)
            {
                m_effectObj = content.EffectObj;
            }

            m_effectObj.gameObject.SetActive(true);
            Inverted = inverted;

            CallStartEvent();

            content.StartCoroutine(PlayWaitEffect());

        }

        public override void ToEnd()
        {
        }

        protected IEnumerator PlayWaitEffect()
        {
            dur = 0;
            // With m_Time 0 the loop is skipped and CallEndEvent runs inside PlayEffect, since
            // StartCoroutine runs the coroutine up to its first yield at once.
            while (dur <= m_Time && m_Time != 0)
            {
                if (context.Pause)
                {
                    yield return 0;
                }
                else
                {
                    dur += Time.deltaTime;
                    yield return null;
                }
            }

            CallEndEvent();
        }
    }
    /// <summary>
    /// Animates a colour on one of five component kinds chosen by m_effectObjType, from StartColor
    /// by EndColor - StartColor.
    /// </summary>
    [Serializable]
    public class ColorEffect : Effect
    {

        public ColorEffect()
        {
            m_Name = "Color Effect Item";
        }

        public override void PlayEffect(GarvanexTransformEffect content, bool inverted = false)
        {
            context = content;

            //初始化
            switch (m_effectObjType)
            {
                case ObjType.Graphic:
                    // In each case a missing reference is looked up on the component's EffectObj.
                    // If it is still missing, PlayEffect returns before any event, so
                    // nextEffectEvent is not raised for this step.
                    if (m_effectObjByGraphic == null)
                    {
                        m_effectObjByGraphic = content.EffectObj.GetComponent<Graphic>();
                    }
                    if (m_effectObjByGraphic == null) return;
                    m_effectObjByGraphic.gameObject.SetActive(true);
                    break;

                case ObjType.Shadow:
                    if (m_effectObjByShadow == null)
                    {
                        m_effectObjByShadow = content.EffectObj.GetComponent<Shadow>();
                    }
                    if (m_effectObjByShadow == null) return;
                    m_effectObjByShadow.gameObject.SetActive(true);
                    break;

                case ObjType.MeshMat:
                    if (m_effectObjByMeshMat == null)
                    {
                        m_effectObjByMeshMat = content.EffectObj.GetComponent<MeshRenderer>();
                    }
                    if (m_effectObjByMeshMat == null) return;
                    m_effectObjByMeshMat.gameObject.SetActive(true);
                    break;

                case ObjType.TextMesh:
                    if (m_effectObjByTextMesh == null)
                    {
                        m_effectObjByTextMesh = content.EffectObj.GetComponent<TextMesh>();
                    }
                    if (m_effectObjByTextMesh == null) return;
                    m_effectObjByTextMesh.gameObject.SetActive(true);
                    break;

                case ObjType.SpriteRenderer:
                    if (m_effectObjBySpriteRenderer == null)
                    {
                        m_effectObjBySpriteRenderer = content.EffectObj.GetComponent<SpriteRenderer>();
                    }
                    if (m_effectObjBySpriteRenderer == null) return;
                    m_effectObjBySpriteRenderer.gameObject.SetActive(true);
                    break;

            }

            Inverted = inverted;

            CallStartEvent();

            switch (animCuveType)
            {
                case AnimCuveType.AnimCurve:
                case AnimCuveType.SyncAnimCurve:
                    content.StartCoroutine(PlayColorEffect());
                    break;
                default:
                    // The Bezier curve modes do not colour, so the effect ends at once.
                    CallEndEvent();
                    break;
            }


        }
        /// <summary>
        /// Sets the target colour to StartColor + curve(1) * (EndColor - StartColor), which is
        /// EndColor when the curves end at 1.
        /// </summary>
        public override void ToEnd()
        {
            if (!(animCuveType == AnimCuveType.AnimCurve || animCuveType == AnimCuveType.SyncAnimCurve)) return;

            Color lookAtVec = Color.white, targetColor;

            Color now = GetNowColor();

            lookAtVec = EndColor - StartColor;

            targetColor = CalculationVector(StartColor, lookAtVec, 1);

            // Writes the colour to the selected component kind, with the same five cases as the
            // coroutine.
            switch (m_effectObjType)
            {
                case ObjType.Graphic:
                    m_effectObjByGraphic.color = targetColor;
                    break;

                case ObjType.Shadow:
                    m_effectObjByShadow.effectColor = targetColor;
                    break;

                case ObjType.MeshMat:
                    m_effectObjByMeshMat.material.color = targetColor;
                    break;

                case ObjType.TextMesh:
                    m_effectObjByTextMesh.color = targetColor;
                    break;

                case ObjType.SpriteRenderer:
                    m_effectObjBySpriteRenderer.color = targetColor;
                    break;
            }
        }

        /// <summary>
        /// Recomputed each frame from StartColor and the offset. Channels switched off follow the
        /// component's current colour, as read in CalculationVector.
        /// </summary>
        protected IEnumerator PlayColorEffect()
        {
            dur = 0;

            Color targetColor = Color.white;

            while (dur <= m_Time && m_Time != 0)
            {
                if (context.Pause)
                {
                    yield return 0;
                }
                else
                {
                    Color lookAtVec = EndColor - StartColor,
                        nowColor = GetNowColor();

                    if (isUseSpeed)
                    {
                        dur += m_SpeedAnimCurve.Evaluate(GetPro(dur, m_Time)) * Time.deltaTime;
                    }
                    else
                    {
                        dur += Time.deltaTime;
                    }

                    targetColor = CalculationVector(StartColor, lookAtVec, GetPro(dur, m_Time));

                    switch (m_effectObjType)
                    {
                        case ObjType.Graphic:
                            m_effectObjByGraphic.color = targetColor;
                            break;

                        case ObjType.Shadow:
                            m_effectObjByShadow.effectColor = targetColor;
                            break;

                        case ObjType.MeshMat:
                            m_effectObjByMeshMat.material.color = targetColor;
                            break;

                        case ObjType.TextMesh:
                            m_effectObjByTextMesh.color = targetColor;
                            break;

                        case ObjType.SpriteRenderer:
                            m_effectObjBySpriteRenderer.color = targetColor;
                            break;
                    }

                    yield return null;

                }

            }

            CallEndEvent();


        }
    }


    /// <summary>
    /// AnimCurve and SyncAnimCurve drive every step kind. The two Bezier modes are played only by
    /// MoveEffect; rotation, scale and colour steps end at once in them.
    /// </summary>
    public enum AnimCuveType
    {
        AnimCurve, SyncAnimCurve, BezierCurve, BezierHasRotateCurve
    }
    /// <summary>
    /// Bit flags tested by HasEnum. Everything is -1, with all bits set, and 1, 2, 4, 8 and 16
    /// combine, so Move | Color is 17.
    /// </summary>
    public enum EffectElement
    {
        Everything = -1,
        Move = 1 << 0,
        Rotation = 1 << 1,
        Scale = 1 << 2,
        Wait = 1 << 3,
        Color = 1 << 4
    }
    /// <summary>
    /// Read by AftorPlaying when a run ends.
    /// </summary>
    public enum LoopType
    {
        None, Loop, Ping_Pang
    }
}
