using UnityEngine;

/// <summary>
/// Orbits this object around _anchor on the XZ plane at _distance, keeping its own height; gimmicks
/// take over position or rotation through the two public flags.
/// </summary>
public class AroundShaman : MonoBehaviour
{
    [Header("Orbit Settings")]
    [SerializeField] private Transform _anchor;
    /// <summary>
    /// Degrees per second, since it is added to the angle scaled by Time.deltaTime.
    /// </summary>
    [SerializeField] private float _moveSpeed = 100f; 
    [SerializeField] private float _distance = 3f;
    
    [Header("Starting Position")]
    [Range(0, 360)]
    [SerializeField] private float _startAngle = 0f; // 시작 위치 각도를 자유롭게 설정
    
    private float _currentAngle; // 현재 각도
    
    /// <summary>
    /// While set, position is frozen and only LookAt runs, but the angle keeps advancing, so the
    /// object jumps to the current orbit point when cleared.
    /// </summary>
    public bool IsGimmick_PositionPass = false;
    /// <summary>
    /// While set, orbit continues but rotation is left to the gimmick; if both flags are set, the
    /// default branch runs.
    /// </summary>
    public bool IsGimmick_LootAtPass = false;

    void Start()
    {
        if (_anchor == null) return;
        
        _currentAngle = _startAngle; // 시작 각도 설정
        UpdatePosition(); // 초기 위치 설정
    }

    void Update()
    {
        if (_anchor == null) return;
        
        // The angle grows without wrapping; Cos and Sin make it periodic anyway, e.g. 370 degrees
        // places it like 10.
        _currentAngle += _moveSpeed * Time.deltaTime; // 계속 회전
        UpdatePosition();
    }

    private void UpdatePosition()
    {
        // 기준점 중심으로 공전 (XZ 평면)
        float radian = _currentAngle * Mathf.Deg2Rad;
        float x = Mathf.Cos(radian) * _distance;
        float z = Mathf.Sin(radian) * _distance;
        
        if(IsGimmick_PositionPass && !IsGimmick_LootAtPass)      // 위치는 고정하고 기준점만 바라봄
        {   
            transform.LookAt(_anchor);
        }
        else if(!IsGimmick_PositionPass && IsGimmick_LootAtPass) // 공전은 계속하지만 회전은 기믹이 제어
        {  
            // The anchor's Y is zeroed and the object's current Y is added back, so the orbit
            // never changes height.
            transform.position = new Vector3(_anchor.position.x, 0, _anchor.position.z ) + new Vector3(x, transform.position.y, z);
        }
        else    // 기본: 공전하며 기준점을 바라봄
        {
            transform.position = new Vector3(_anchor.position.x, 0, _anchor.position.z) + new Vector3(x, transform.position.y, z);
            transform.LookAt(_anchor);
        }
    }
    
    void OnDrawGizmos()
    {
        // 현재 위치 기준 앞쪽 방향 표시 (파랑)
        Gizmos.color = Color.blue;
        Gizmos.DrawRay(transform.position, transform.forward * 1.5f);

        // 현재 위치 기준 위쪽 방향 표시 (노랑)
        Gizmos.color = Color.yellow;
        Gizmos.DrawRay(transform.position, transform.up * 1.5f); 

        // 앵커 포인트 표시 및 회전 궤도 그리기
        if (_anchor != null)
        {
            Gizmos.color = Color.gray;
            Gizmos.DrawLine(_anchor.position, transform.position);
            Gizmos.DrawWireSphere(_anchor.position, _distance);
        }
        
    }
}
