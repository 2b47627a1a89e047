/*
 * Wraps one Unity GameObject and gives null-tolerant access to its transform, its bones and common
 * components. Cast binds an object, marks it to survive scene loads and records its descendant
 * transforms as an indexed bone array. With a non-null object, Cast also resets the cached
 * component references, and the accessors then look components up on first use and keep them. Bone
 * IDs are indices into that array, and 255 means the name was not found. ReplaceInstanceObject
 * swaps in a new object while copying over the old one's parent and local position, rotation and
 * scale.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class Instance
{
    protected Animation mAnimation = null;
    protected Transform[] mBones = null;               // 所有的骨骼
    protected CharacterController mCharacterController = null;
    protected CapsuleCollider mCapsuleCollider = null;
    protected Rigidbody mRigidbody = null;
    protected GameObject mObject = null;
    protected SkinnedMeshRenderer mRender = null;
    /// <summary>
    /// Scratch vector reused by the scale setter and SetMatrix; each use overwrites all three
    /// components.
    /// </summary>
    protected Vector3 mTempPos = Vector3.zero;
    protected Transform mTransform = null;
    public Transform mAvatarTransform = null;
    protected Animator mAnimator = null;
    public Transform m_billboardTrans = null;
    public Transform mSlotShadowTrans = null;
    protected RuntimeAnimatorController m_runtimeAnimatorController = null;

    /// <summary>
    /// Sentinel returned by GetBoneIDByName when no bone matches, and checked by GetBoneByName
    /// before it indexes mBones.
    /// </summary>
    public const byte InvalidBoneID = 255;

    /// <summary>
    /// One buffer is shared by every instance; GetAllBones clears it before and after each walk, so
    /// it holds nothing between calls.
    /// </summary>
    private static List<Transform> bufferBones = null;

    /// <summary>
    /// Walks depth-first in pre-order, adding each child before its descendants; the parent itself
    /// is never added. For a root with children A (which has child A1) and B, the buffer gets [A,
    /// A1, B]. A false from any subtree is passed up, but the walk still goes on through the
    /// remaining siblings.
    /// </summary>
    private bool AddAllChildBonesToBuffer(Transform parent)
    {
        if (null == bufferBones)
        {
            return false;
        }

        if (null == parent)
        {
            return false;
        }

        int childCount = parent.childCount;
        if (0 == childCount)
        {
            return true;
        }

        bool success = true;

        for (int i = 0; i < childCount; ++i)
        {
            Transform child = parent.GetChild(i);
            bufferBones.Add(child);
            if (false == AddAllChildBonesToBuffer(child))
            {
                success = false;
            }
        }

        return success;
    }


    /// <summary>
    /// With destroyOldObject set, the current object is first detached through UnCast and then
    /// destroyed; with it cleared, the old object is dropped without being destroyed. Passing null
    /// leaves the instance empty.
    /// </summary>
    public virtual void Cast(GameObject go, bool destroyOldObject = true)
    {
        if (destroyOldObject && null != mObject)
        {
            GameObject.DestroyObject(UnCast());
        }

        mObject = go;

        if (null != mObject)
        {
            mTransform = mObject.transform;

            // Keeps the bound object alive across scene loads, so the caller must destroy it
            // explicitly, as Cast and ReplaceInstanceObject do through UnCast.
            Object.DontDestroyOnLoad(mObject);

            mBones = GetAllBones(mObject.transform);

            // Clears every cached component so the lazy accessors query the new object instead of
            // returning parts of the previous one.
            mCapsuleCollider = null;
            mRigidbody = null;
            mRender = null;
            mCharacterController = null;
            mAnimator = null;
            m_runtimeAnimatorController = null;
            mAvatarTransform = null;
            m_billboardTrans = null;
            mAnimation = null;
        }
        else
        {
            mTransform = null;
            mBones = null;
            mCapsuleCollider = null;
            mRigidbody = null;
            mRender = null;
            mAnimation = null;
            mCharacterController = null;
        }
    }

    public virtual void Dispose()
    {

    }

    public bool Empty()
    {
        return mObject == null;
    }


    /// <summary>
    /// Fills the shared buffer from the recursive walk and copies it to a fresh array, so the
    /// result stays valid after the buffer is cleared.
    /// </summary>
    private Transform[] GetAllBones(Transform parent)
    {
        if (null == bufferBones)
        {
            bufferBones = new List<Transform>();
        }

        bufferBones.Clear();

        AddAllChildBonesToBuffer(parent);

        Transform[] t = bufferBones.ToArray();

        bufferBones.Clear();

        return t;
    }

    /// <summary>
    /// Returns null when no bones are recorded or when the ID is at or beyond the array length.
    /// </summary>
    public Transform GetBoneByID(int boneID)
    {
        if (null != mBones && mBones.Length > boneID)
        {
            return mBones[boneID];
        }

        return null;
    }

    /// <summary>
    /// A null or empty name returns null without searching.
    /// </summary>
    public Transform GetBoneByName(string boneName)
    {
        if (null != boneName && boneName != string.Empty)
        {
            int boneID = GetBoneIDByName(boneName);
            if (InvalidBoneID != boneID)
            {
                return mBones[boneID];
            }
        }

        return null;
    }

    /// <summary>
    /// Linear scan that returns the first match, so with duplicate names the earliest bone in
    /// depth-first order wins. Null entries are skipped.
    /// </summary>
    public int GetBoneIDByName(string boneName)
    {
        if (null != mBones)
        {
            for (int i = 0; i < mBones.Length; ++i)
            {
                Transform t = mBones[i];
                if (null != t && t.name == boneName)
                {
                    return i;
                }
            }
        }

        return InvalidBoneID;
    }

    /// <summary>
    /// When mBones is null, this fills it with GetComponentsInChildren, which puts the root's own
    /// transform first. Indices then shift by one compared with the array from Cast. mObject must
    /// be set.
    /// </summary>
    public Transform[] Bones
    {
        get
        {
            if (null == mBones)
            {
                mBones = mObject.GetComponentsInChildren<Transform>();
            }

            return mBones;
        }
    }

    /// <summary>
    /// An inactive object is switched on around the lookup and then switched off again, so its
    /// components receive the enable and disable callbacks along the way.
    /// </summary>
    public Object GetComponent(Type type)
    {
        if (null == mObject)
        {
            return null;
        }
        bool status = mObject.activeSelf;
        if (false == status)
            mObject.SetActive(true);
        Object result = mObject.GetComponent(type);
        if (false == status)
            mObject.SetActive(false);
        return result;
    }

    public CharacterController CharacterController
    {
        get
        {
            // Only a non-null result is kept, so an object without this component is queried again
            // on every access.
            if (null == mCharacterController)
            {
                mCharacterController = GetComponent(typeof(CharacterController))
                                      as CharacterController;
            }
            return mCharacterController;
        }
    }

    public GameObject InstanceObject
    {
        get { return mObject; }
    }

    public int GetLayer()
    {
        if (InstanceObject != null)
        {
            return InstanceObject.layer;
        }
        return 0;
    }

    public bool IsVisible
    {
        get
        {
            // Reads only the cached field, so the result is true until Renderer has been read and
            // has found a SkinnedMeshRenderer.
            return mRender == null || mRender.isVisible;
        }
    }

    public Vector3 LocalPos
    {
        get
        {
            if (mTransform != null)
            {
                return mTransform.localPosition;
            }

            return Vector3.zero;
        }
        set
        {
            if (mTransform != null)
            {
                mTransform.localPosition = value;
            }
        }
    }

    public Quaternion LocalRotate
    {
        get
        {
            if (mTransform != null)
            {
                return mTransform.localRotation;
            }

            // new Quaternion() is all zeros, not Quaternion.identity.
            return new Quaternion();
        }
        set
        {
            if (mTransform != null)
            {
                mTransform.localRotation = value;
            }
        }
    }

    public Animation ObjAnimation
    {
        get
        {
            if(mAnimation == null)
            {    
                // Needs mTransform to be set. The first Animation in the object's hierarchy is
                // cached, and its culling is switched to renderer-based, so it stops animating
                // while its renderers are not visible.
                mAnimation = mTransform.GetComponentInChildren(typeof(Animation)) as Animation;
                if (mAnimation != null)
                {
                    mAnimation.cullingType = AnimationCullingType.BasedOnRenderers;
                }

            }
            return mAnimation;
        }
    }

    public Animator ObjAnimator
    {
        get
        {
            if (mTransform != null)
            {
                // The Animator is fetched only while a transform is bound, but once cached it is
                // returned from then on.
                if (mAnimator == null)
                {
                    mAnimator = mTransform.GetComponentInChildren(typeof(Animator)) as Animator;
                }
                return mAnimator;
            }

            return null;
        }
    }

    public Vector3 Pos
    {
        get
        {
            if (mTransform != null)
            {
                return mTransform.position;
            }

            return Vector3.zero;
        }
        set
        {
            if (mTransform != null)
            {
                mTransform.position = value;
            }
        }
    }

    public SkinnedMeshRenderer Renderer
    {
        get
        {
            if (null == mRender)
            {
                mRender = GetComponent(typeof(SkinnedMeshRenderer))
                              as SkinnedMeshRenderer;
            }
            return mRender;
        }
    }

    public Quaternion Rotate
    {
        get
        {
            if (mTransform != null)
            {
                return mTransform.rotation;
            }

            return new Quaternion();
        }
        set
        {
            if (mTransform != null)
            {
                mTransform.rotation = value;
            }
        }
    }

    /// <summary>
    /// Write-only uniform scale; for example, 2 sets localScale to (2, 2, 2).
    /// </summary>
    public float scale
    {
        set
        {
            if (mTransform != null)
            {
                mTempPos.Set(value, value, value);
                mTransform.localScale = mTempPos;
            }
        }
    }

    public Vector3 Scale
    {
        get
        {
            if (mTransform != null)
            {
                return mTransform.localScale;
            }

            return Vector3.zero;
        }
        set
        {
            if (mTransform != null)
            {
                mTransform.localScale = value;
            }
        }
    }

    public void SetActive(bool active)
    {
        if (InstanceObject != null)
        {
            InstanceObject.SetActive(active);
        }
    }

    public void Parent(Instance parent)
    {
        if (parent != null)
        {
            // The parent's InstanceObject must be non-null, or this throws.
            Parent(parent.InstanceObject.transform);
        }
    }

    public void Parent(Transform transform)
    {
        if (mTransform != null)
        {
            mTransform.parent = transform;
        }
    }

    public void Parent(Transform transform, Vector3 offset)
    {
        if (mTransform != null)
        {
            mTransform.parent = transform;
            // Setting parent keeps the world position, so the offset is applied afterward to place
            // the object relative to the new parent.
            mTransform.localPosition = offset;
        }
    }

    public void UnParent()
    {
        if (mTransform != null)
        {
            mTransform.parent = null;
        }
    }

    private void SetLayer(GameObject obj, int layer)
    {
        if (obj != null)
        {
            // Children are visited even below an object that already has the target layer.
            if (obj.layer != layer)
            {
                obj.layer = layer;
            }

            for (int i = 0; i < obj.transform.childCount; ++i)
            {
                GameObject child = obj.transform.GetChild(i).gameObject;
                if (child != null)
                {
                    SetLayer(child, layer);
                }
            }
        }
    }

    /// <summary>
    /// Applies the layer to the bound object and to each of its descendants.
    /// </summary>
    public virtual void SetLayer(int layer)
    {
        if (InstanceObject != null)
        {
            SetLayer(InstanceObject, layer);
        }
    }


    public virtual GameObject ReplaceInstanceObject(GameObject go)
    {
        // The old parent and local position, rotation and scale are read before UnCast clears
        // mTransform, because they can't be reached afterward.
        GameObject old = mObject;
        if (old != null)
        {
            Transform parent = old.transform.parent;
            Vector3 localPosition = old.transform.localPosition;
            Quaternion rotation = old.transform.localRotation;
            Vector3 localScale = old.transform.localScale;

            UnCast();
            // false keeps Cast from destroying anything; the old object is returned and the caller
            // takes ownership of it.
            Cast(go, false);

            if (go != null)
            {
                Transform t = go.transform;
                // The parent is set before the local values so they are taken relative to the old
                // parent, giving the same placement the old object had.
                t.parent = parent;
                t.localPosition = localPosition;
                t.localRotation = rotation;
                t.localScale = localScale;
            }

            return old;
        }
        else
        {
            // With nothing bound, the new object keeps its own placement and null is returned.
            Cast(go, false);

            return old;
        }
    }

    /// <summary>
    /// Hands back the bound object without destroying it and clears the references to it and to its
    /// cached parts.
    /// </summary>
    public virtual GameObject UnCast()
    {
        GameObject obj = mObject;

        mObject = null;
        mTransform = null;
        mCapsuleCollider = null;
        mRigidbody = null;
        mRender = null;
        mCharacterController = null;
        mBones = null;
        mAnimation = null;
        return obj;
    }

    /// <summary>
    /// Drops the references like UnCast but doesn't return the object.
    /// </summary>
    public virtual void Reset()
    {
        mObject = null;
        mTransform = null;
        mCapsuleCollider = null;
        mRigidbody = null;
        mRender = null;
        mCharacterController = null;
        mBones = null;
    }

    /// <summary>
    /// mTransform must not be null. Position is taken from the translation column m03, m13 and m23,
    /// and scale from the diagonal entries m00, m11 and m22.
    /// </summary>
    public void SetMatrix(Matrix4x4 matrix)
    {

        // For example, the identity matrix puts the object at the origin with scale (1, 1, 1).
        mTempPos.Set(matrix.m03, matrix.m13, matrix.m23);
        mTransform.position = mTempPos;
        mTempPos.Set(matrix.m00, matrix.m11, matrix.m22);
        mTransform.localScale = mTempPos;

    }

    public Transform GetTransform()
    {
        return mTransform;
    }

    public Transform GetAvatarTransform()
    {
        if (mAvatarTransform == null)
        {
            // The result is cached only when a child is found, so a missing child is searched for
            // again on each call.
            GameObject view = DisplayUtil.GetChild(mObject, "Avatar", true);
            if (view != null)
            {
                mAvatarTransform = view.transform;
            }
        }

        return mAvatarTransform;
    }

    public Transform getBillboardTrans()
    {
        if (InstanceObject != null)
        {
            if (m_billboardTrans == null)
            {
                // Transform.Find matches a direct child by name, or a path of names.
                m_billboardTrans = GetTransform().Find("slot_billboard");
            }

            return m_billboardTrans;
        }
        return null;
    }

    public Transform SlotShadowTrans
    {
        get
        {
            if (InstanceObject != null)
            {
                // Unlike the billboard slot, this Find runs on every access, and the result is
                // also stored in the public field.
                mSlotShadowTrans = GetTransform().Find("slot_shadow");
                if (mSlotShadowTrans != null)
                {
                    return mSlotShadowTrans;
                }
            }
            return null;
        }
    }

    public Vector3 BillboardTransPos
    {
        get
        {
            // The cached transform is used first; otherwise getBillboardTrans looks it up and
            // fills m_billboardTrans, which is then read.
            if (m_billboardTrans!=null)
            {
                return m_billboardTrans.position;
            }
            if (InstanceObject != null)
            {
                Transform boardTrans = getBillboardTrans();
                if (boardTrans != null)
                {
                    return m_billboardTrans.position;
                }
            }
            return Vector3.zero;
        }
    }

    public RuntimeAnimatorController RuntimeAnimatorController
    {
        get
        {
            // The first controller found is cached; later changes made directly on the Animator
            // are not seen here.
            if (m_runtimeAnimatorController != null)
            {
                return m_runtimeAnimatorController;
            }
            if (ObjAnimator != null)
            {
                m_runtimeAnimatorController = ObjAnimator.runtimeAnimatorController;
                return m_runtimeAnimatorController;
            }


            return null;
        }
        set
        {
            // The value is stored even when there is no Animator, and it is applied to the
            // Animator when one is found.
            m_runtimeAnimatorController = value;
            if (ObjAnimator != null)
            {
                ObjAnimator.runtimeAnimatorController = value;
            }
            
        }
    }
}
