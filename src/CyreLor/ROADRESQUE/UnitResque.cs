/*
 * A unit that moves along the road, either as the player's unit or as traffic. Move pushes the
 * rigidbody forward on the horizontal plane at speed. Within 0.25 of Target it snaps onto it, sets
 * OnTarget, stops, and reports success through OnEndMove. The player's unit, with input on, calls
 * NextMove while the mouse button is held and the chain's last unit is on its target; NextMove
 * steps CurrentIndex and stage through the Level's blocks. A trigger with the tag "Collider"
 * reports failure and crashes the unit, and one with the tag "EndPoint" reports success.
 */
using UnityEngine;

namespace CyreLor.ROADRESQUE
{
    public class UnitResque : MonoBehaviourBase
    {
        [SerializeField]
        private Clamper speed = new Clamper(10, 10, 10);
    

        [SerializeField]
        private GameObject model;
        [SerializeField]
        private Transform modelParent;
        [SerializeField]
        private bool canMove;

        [SerializeField]
        private new Rigidbody rigidbody;


        [SerializeField]
        private Transform target;
        [SerializeField]
        Animator animator;
        [SerializeField]
        private int currentStage;

        public System.Action<UnitResque, bool> OnEndMove { get; set; }
        public System.Action<float> OnMove { get; set; }
        /// <summary>
        /// Follows NextUnit to the last unit of the chain and compares that unit's stage.
        /// CheckOnTarget follows the chain the same way.
        /// </summary>
        public bool CheckStage(int stage)
        {
            if(NextUnit == null)
            {
                return currentStage == stage;
            }
            return NextUnit.CheckStage(stage);
        }
       
        public Transform Target { 
            get {
                return target;
            }
            // Clearing OnTarget makes the unit reach the new target before it counts as on target
            // again.
            set {
                target = value;
                OnTarget = false;
            }
        }

        private float fullDistance;
        private float currentDistance;
        /// <summary>
        /// For example, a fullDistance of 100 with a currentDistance of 25 gives 0.75. It stays 0
        /// until StartGame sets fullDistance, and Clamp01 keeps it at 0 when the unit is farther
        /// away than at the start.
        /// </summary>
        public float DistancePercent {
            get {
                if (fullDistance == 0) return 0;
                return Mathf.Clamp01(1.0f - (currentDistance / fullDistance));
            }
        }

        public UnitResque NextUnit;
        public CameraSystemResque Camera { get; set; }
        public LevelResque Level { get; set; }
        public bool IsMe { get; set; }
        public bool OnTarget { get; set; }
        public int CurrentStage {
            get => currentStage;
            set {
                currentStage = value;
            }
        }
        public int Index { get; set; }
        public int CurrentIndex { get; set; }
        /// <summary>
        /// The animator's State is set to 1 while moving and 0 while stopped. Crash sets it to 2.
        /// </summary>
        public bool CanMove { 
            get { return canMove; } 
            set {
                if (animator != null) {
                    animator.SetInteger("State", value ? 1 : 0);
                }
                canMove = value; 
            }
        }

        public bool CheckOnTarget()
        {
            if(NextUnit == null)
            {
                return OnTarget;
            }
            return NextUnit.CheckOnTarget();
        }

        /// <summary>
        /// Casts a ray down from 5 units above pos, up to 100 units, on the Default layer, and puts
        /// the unit 0.05 above the hit. If nothing is hit, pos is used as given.
        /// </summary>
        public void SetPosition(Vector3 pos)
        {
            if (Physics.Raycast(pos + Vector3.up * 5, Vector3.down, out RaycastHit hit, 100, LayerMask.GetMask("Default"))) {
                pos = hit.point + Vector3.up * 0.05f;
            }
            transform.position = pos;
        }

        public void Init(bool isMe) {
            IsMe = isMe;
        }

        public void Revive()
        {
        }

        /// <summary>
        /// Level must be set before this is called, because EndPosition is read from it.
        /// </summary>
        public void StartGame()
        {
            InputOn = true;
            CurrentIndex = Index;
            // The whole road, from its start at the origin to its end.
            fullDistance = Vector3.Distance(Vector3.zero, Level.EndPosition);
        }

        public void SetSpeed(Clamper speed)
        {
            this.speed = speed;
        }

        /// <summary>
        /// A null model is ignored, and the old model is destroyed. The layer depends on IsMe, so
        /// Init must run first. A "shadow" child moves to the Garage layer, and the animator is
        /// taken from the new model.
        /// </summary>
        public void SetModel(GameObject newModel)
        {
            if (newModel == null)
            {
                return;
            }
            if (model != null) {
                Destroy(model);
            }
            model = newModel;
            newModel.transform.SetParent(modelParent);
            newModel.transform.localPosition = Vector3.zero;
            newModel.transform.localRotation = Quaternion.identity;
            gameObject.SetLayer(IsMe ? LayerMask.NameToLayer("UnitPlayer") : LayerMask.NameToLayer("UnitOther"));
            Transform shadow = newModel.transform.Find("shadow");
            if (shadow != null) {
                shadow.gameObject.SetLayer(LayerMask.NameToLayer("Garage"));
            }
            animator = newModel.GetComponentInChildren<Animator>();
        }
        public bool InputOn { get; set; }

        public void Crash(){
            CanMove = false;
            if(animator != null) {
                animator.SetInteger("State", 2);
            }
        }

        /// <summary>
        /// If the chain's last unit is on this stage, the index moves on one and movement resumes.
        /// When the index reaches the stage's neutral count, it moves to the next stage and
        /// restarts at Index, but only while the chain's last unit matches; otherwise it returns
        /// without a new target. For example, a stage with 7 neutral blocks and CurrentIndex 6 goes
        /// to 7, then to the next stage. A null block from GetBlock reports success and turns input
        /// off.
        /// </summary>
        public void NextMove() {
            if (CheckStage(currentStage)) {
                CurrentIndex += 1;
                CanMove = true;
            }
            if(CurrentIndex >= Level.GetNeutralCount(currentStage)) {
                if (CheckStage(currentStage)) {
                    currentStage += 1;
                    CurrentIndex = Index;
                    CanMove = true;
                } else {
                    return;
                }
            }
            Target = Level.GetBlock(currentStage, CurrentIndex);
            if(Target == null) {
                Stop(true);
                InputOn = false;
            }
        }

        void Update()
        {
            if (IsMe && InputOn) {
                // Holding the button is enough; a new click is not needed. Each new Target clears
                // OnTarget, so this fires once per target reached.
                if (Input.GetMouseButton(0) && CheckOnTarget()) {
                    NextMove();
                }
            }
            Move();
        }

        private void Move()
        {
            // Traffic has no level; a unit of the chain measures how far the road's end is.
            if (Level != null) currentDistance = Vector3.Distance(transform.position, Level.EndPosition);
            if (!CanMove) return;

            // The 0.25 threshold keeps the unit from stepping past the target on a frame at full
            // speed.
            if (Target != null && Vector3.Distance(this.transform.position, Target.position)  < 0.25f) {
                rigidbody.MovePosition(Target.position);
                OnTarget = true;
                CanMove = false;
                Stop(true);
                return;
            }
            
            Vector3 direction = this.transform.forward;
            // y is zeroed so that a tilted forward axis does not move the unit up or down.
            direction.y = 0;
            rigidbody.MovePosition(this.transform.position + direction * speed * Time.deltaTime);
            
        }

        private void OnTriggerEnter(Collider other)
        {
            // The two tags are checked independently of each other.
            if (other.CompareTag("Collider"))
            {
                Debug.LogWarning(name + " OnTriggerEnter: " + other.name);
                Stop(false);
                Crash();
            }
            if (other.CompareTag("EndPoint"))
            {
               Stop(true);
            }
        }

        /// <summary>
        /// This only raises OnEndMove. Movement is stopped by the callers or by the listener.
        /// </summary>
        void Stop(bool value)
        {
            if (OnEndMove != null)
            {
                OnEndMove(this,value);
            }
        }



    }
}
