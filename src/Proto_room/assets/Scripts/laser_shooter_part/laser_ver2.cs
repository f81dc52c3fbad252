/*
 * Laser launcher that casts a ray against the background layers. It then stretches a line renderer
 * and a box-collider body from just in front of the shooter to the hit point or the maximum range.
 * start_shooting and stop_shooting show or hide both parts, and each shot flips, rotates and
 * centres the body on the beam.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

public class laser_ver2 : MonoBehaviour, launcher {

	public LineRenderer lineRender;
	public GameObject body;
    public BoxCollider2D body_col;
	public float laser_width;
	public float laser_range;
	public bool shooting;
	public float dis_from_shooter;

    public LayerMask background;

	Vector3 start_pos, end_pos, mouse_pos;

	float end_time;
    attack_dri_assigned body_attack_dir_indicator;

    void Awake(){
		shooting = false;
	}

	// Use this for initialization
	void Start () {
		lineRender.useWorldSpace = true; 
		// Appends a number from world_reference.getRandomInt to the second child's name.
		string objName = transform.GetChild(1).gameObject.name + world_reference.getRandomInt().ToString();
		transform.GetChild(1).gameObject.name = objName;
        body_attack_dir_indicator = body.GetComponent<attack_dri_assigned>();
	}
        
    public void Fire(Vector3 dir){
		// z is dropped so the ray and the beam stay in the 2D plane.
		Vector3 clean_z = transform.position;
		clean_z.z = 0;
        Vector2 start = new Vector2(clean_z.x, clean_z.y);
        Vector2 shoot_dir = new Vector2(dir.x, dir.y).normalized;

        RaycastHit2D block_ray = Physics2D.Raycast(start, shoot_dir, laser_range, background);
        if (block_ray.transform != null)
            if ((start - block_ray.point).magnitude <= laser_range){
				// The beam starts dis_from_shooter along the direction. With laser_range 10 and an
				// offset of 1, an unblocked beam covers 1 to 10 units from the shooter.
				Shoot(start + shoot_dir * dis_from_shooter, block_ray.point);
				return;
			}
        Shoot(start + shoot_dir * dis_from_shooter, start + shoot_dir * laser_range);
    }

	public void shootAt(Vector3 dir){
		shoot(transform.position, transform.position + dir);
	}

	public void shoot(Vector3 start, Vector3 end){

	}

	public void Shoot(Vector2 start, Vector2 end){
		//this things probobly doesn't work correctly when attack at zero depnding on 
		//the build setting in unity.
		int shoot_direction = (end - start).x < 0.0f ? -1 : 1;
		int origin_direction = body.transform.lossyScale.x < 0.0f ? -1 : 1;
		
		// When the beam and the body face opposite ways in x, the body's x scale is made negative;
		// otherwise it is made positive. An x difference of exactly zero counts as facing right.
		if (shoot_direction * origin_direction == -1){
			body.transform.localScale = new Vector3 (-1 * Math.Abs(body.transform.localScale.x), body.transform.localScale.y, body.transform.localScale.z);
			
		} else{
            body.transform.localScale = new Vector3(Math.Abs(body.transform.localScale.x), body.transform.localScale.y, body.transform.localScale.z);
		}
        
        if (body_attack_dir_indicator != null) {
			body_attack_dir_indicator.assign_dir(end - start);
		}

		body.transform.rotation = world_reference.get_rotation_by_vel(end - start, true);
		// The body sits at the beam's midpoint, and its collider is as long as the beam and
		// laser_width wide.
		body.transform.position = (Vector3)start + (Vector3)(end - start)/2.0f;
		lineRender.SetPosition(0,start);
		lineRender.SetPosition(1,end);
		body_col.size = new Vector2 ((start - end).magnitude, laser_width);
	}

	public void Shoot(Vector3 start, Vector3 end){
        Shoot((Vector2)start, (Vector2)end);
	}

	public string get_animation_name(){
		return null;
	}

	public void start_shooting(){
		body.SetActive (true);
		lineRender.gameObject.SetActive (true);
		shooting = true;
	}

	public void stop_shooting(){
		body.SetActive (false);
		lineRender.gameObject.SetActive (false);
		shooting = false;
		StopAllCoroutines ();
	}

	void OnDisable(){
		shooting = false;
		StopAllCoroutines ();
	}
}
