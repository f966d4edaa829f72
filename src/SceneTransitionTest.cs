/*
 * OnClick restarts the scene through the SceneLoader singleton.
 */
using UnityEngine;

public class SceneTransitionTest : MonoBehaviour
{
    public void OnClick()
    {
        SceneLoader.Instance.RestartScene();
    }


}
