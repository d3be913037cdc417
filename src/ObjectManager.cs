/*
 * Keeps one list of every object it has created and reuses them by type. GetObjectFromPool claims
 * an idle entry of the requested type and only instantiates the prefab when none is idle. The
 * PushObjectToPool overloads mark an entry Pooled again, clear its visibility flag and deactivate
 * it, either at once or after a delay run as a coroutine on this manager. ResetObjectPool returns
 * all entries together, and Clear forgets them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectManager : UnitySingletonPersistent<ObjectManager>
{
    /// <summary>
    /// Holds both idle and in-use objects, and groupName (Pooled or Scened) tells which, so an
    /// entry stays in this list for its whole life.
    /// </summary>
    public List<ExtendGameObject> pooledExtendObjects = new List<ExtendGameObject>();


    /// <summary>
    /// 获取不同预制物体
    /// </summary>
    /// <param name="prefab">Prefab.</param>
    /// <param name="_ot">物体类型</param>
    public ExtendGameObject GetObjectFromPool(GameObject prefab, OBJECTTYPE _ot)
    {
        ExtendGameObject resultGameObject = null;

        resultGameObject = FindFromPool(_ot);
        if (resultGameObject == null)
        {
            resultGameObject = FactoryCreateGameObject(prefab, _ot);
        }
        // Both paths reach this line, so a reused object is reactivated, and a new one is active
        // even if its prefab was saved inactive.
        resultGameObject.gameObject.SetActive(true);
        SetVisible(resultGameObject, true);
        return resultGameObject;
    }
    /// <summary>
    /// 废弃物体
    /// </summary>
    /// <param name="_gameObject">Game object.</param>
    public void PushObjectToPool(GameObject _gameObject)
    {

        if (_gameObject == null)
        {
            return;
        }
        ExtendGameObject _ego = _gameObject.GetComponent<ExtendGameObject>();
        SetVisible(_ego, false);//回收置空 重置部分属性
        _ego.groupName = GROUPNAME.Pooled;
        _gameObject.SetActive(false);
    }
    /// <summary>
    /// 将物体扔到池子里
    /// </summary>
    /// <param name="_ego">Ego.</param>
    public void PushObjectToPool(ExtendGameObject _ego)
    {

        if (_ego.gameObject == null)
        {
            return;
        }
        _ego.gameObject.SetActive(false);
        SetVisible(_ego, false);//回收置空 重置部分属性
        _ego.groupName = GROUPNAME.Pooled;
    }
    IEnumerator PushObjectToPoolDelay(GameObject _gameObject,float _delaySeconds)
    {
        yield return new WaitForSeconds(_delaySeconds);
        PushObjectToPool(_gameObject);
    }
    /// <summary>
    /// 延时将物体扔到池子里
    /// </summary>
    /// <param name="_gameObject">Game object.</param>
    /// <param name="_delaySeconds">Delay seconds.</param>
    public void PushObjectToPool(GameObject _gameObject,float _delaySeconds)
    {
        // The coroutine runs on this manager, not on the caller, so deactivating the caller does
        // not cancel it; ResetObjectPool's StopAllCoroutines does.
        StartCoroutine(PushObjectToPoolDelay(_gameObject,_delaySeconds));
    }


    ExtendGameObject FindFromPool(OBJECTTYPE _ot)
    {
        ExtendGameObject resultEgo = null;
        int count = pooledExtendObjects.Count;
        for (int i = 0; i < count; i++)
        {
            // Linear search that takes the first idle entry whose type matches; entries of other
            // types are never handed out for this request.
            if (pooledExtendObjects[i].groupName == GROUPNAME.Pooled && pooledExtendObjects[i].objectType == _ot)
            {
                // Marking the entry Scened before returning keeps a second request in the same
                // frame from getting the same object.
                pooledExtendObjects[i].groupName = GROUPNAME.Scened;
                resultEgo = pooledExtendObjects[i];
                break;
            }
        }
        return resultEgo;
    }

    ExtendGameObject FactoryCreateGameObject(GameObject prefab, OBJECTTYPE _ot)
    {
        GameObject go = null;
        ExtendGameObject ego = null;
        // Each known case instantiates the prefab and reads its ExtendGameObject. CANDY and
        // MYFLYPARTICLE also cache the main behaviour and SpriteRenderer on it, and CANDY hands
        // that renderer to the Candy script. A type with no case leaves ego null, so nothing is
        // instantiated or registered.
        switch (_ot)
        {
            case OBJECTTYPE.CANDY:
                go = GameObject.Instantiate(prefab);
                ego = go.GetComponent<ExtendGameObject>();
                ego.mainBehaviour = go.GetComponent<Candy>();
                ego.spriteRenderer = go.GetComponent<SpriteRenderer>();
                ((Candy)ego.mainBehaviour).sr = ego.spriteRenderer;
                break;
            case OBJECTTYPE.WHITEEXPLODE:
                go = GameObject.Instantiate(prefab);
                ego = go.GetComponent<ExtendGameObject>();
                break;
            case OBJECTTYPE.BLUEEXPLODE:
                go = GameObject.Instantiate(prefab);
                ego = go.GetComponent<ExtendGameObject>();
                break;
            case OBJECTTYPE.MYFLYPARTICLE:
                go = GameObject.Instantiate(prefab);
                ego = go.GetComponent<ExtendGameObject>();
                ego.mainBehaviour = go.GetComponent<MyFlyParticle>();
                ego.spriteRenderer = go.GetComponent<SpriteRenderer>();
                break;
            default:
                break;
        }
        // A new object is registered as Scened because the caller is about to use it, and
        // objectType is set here so FindFromPool can match it later.
        if (ego != null)
        {
            ego.groupName = GROUPNAME.Scened;
            ego.objectType = _ot;
            pooledExtendObjects.Add(ego);
        }
        return ego;
    }

    /// <summary>
    /// 设置拓展语句可视状态
    /// </summary>
    /// <param name="_ego">Ego.</param>
    /// <param name="_isVisible">If set to <c>true</c> _is visible.</param>
    void SetVisible(ExtendGameObject _ego, bool _isVisible)
    {
        if (_ego == null)
        {
            return;
        }
        if (_isVisible)
        {
            _ego.isVisble = true;
        }
        else
        {
            _ego.isVisble = false;
        }
    }
    /// <summary>
    /// 全部加入对象池
    /// </summary>
    public void ResetObjectPool()
    {
        // Returns every tracked object to the pool and hides it. The delayed returns still
        // waiting are dropped, so none of them takes back an object handed out again.
        StopAllCoroutines();
        int num = pooledExtendObjects.Count;
        for (int i = 0; i < num; i++)
        {
            pooledExtendObjects[i].groupName = GROUPNAME.Pooled;
            SetVisible(pooledExtendObjects[i], false);
            pooledExtendObjects[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 移除所有
    /// </summary>
    public void Clear()
    {
        // Only the tracking list is emptied; the GameObjects stay in the scene, and this manager
        // no longer reuses or resets them.
        pooledExtendObjects.Clear();
    }
	
}
