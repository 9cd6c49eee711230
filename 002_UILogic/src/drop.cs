using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Playables;

public class drop : MonoBehaviour
{
    public Animator ani; // 애니메이터
    public AnimatorStateInfo aniinfo; // 현재 재생 중인 애니메이션의 상태 정보
    public GameObject point; // 애니메이션에 따라 활성화/비활성화할 게임 오브젝트

    void Start()
    {
    }

    /// <summary>
    /// Checks layer 0 only. The marker is written every frame, so it hides as soon as the layer's
    /// current state is no longer CCS_jumpin.
    /// </summary>
    void Update()
    {
        // 현재 재생 중인 애니메이션의 상태 정보 가져오기
        aniinfo = ani.GetCurrentAnimatorStateInfo(0);

        // "CCS_jumpin" 애니메이션 상태인지 확인
        if (aniinfo.IsName("CCS_jumpin"))
        {
            point.SetActive(true); // 게임 오브젝트 활성화
        }
        else
        {
            point.SetActive(false); // 게임 오브젝트 비활성화
        }
    }
}
