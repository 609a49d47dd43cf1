/*
 * Counts repetitions of the exercise chosen by God.kemu and moves the camera. Start enables the
 * matching counting component and sets a starting view. That component calls Jifen when a
 * repetition completes and Jianfen when one is undone. Jifen adds to the session count, or to the
 * challenge count out of 30 while Tiaozhan.anxia is true, then updates this object's UILabel and
 * plays a spoken number clip. From the second call on, it also moves the camera to a random preset
 * through Qiejintou and Qiejintou2.
 */
using UnityEngine;
using System;

public class Benciwancheng : MonoBehaviour {
	public int benciwancheng;
	public int tiaozhanwancheng;
	public GameObject tiaozhan;
	public GameObject ganyinquyu;
	public GameObject shendun ;
	public GameObject yangwoqizuo;
	public GameObject fuwocheng;


	public GameObject zhongxin;
	public GameObject mainC;
	public GameObject renshengyinxiang;
	public AudioClip[] shu;
	/// <summary>
	/// Shared by Update and Jifen: the first repetition or click keeps the starting view, and only
	/// later ones pick a new one.
	/// </summary>
	private bool diyici=true;

	

	void Start () {
		// The object is found by its instantiated name, so it must already exist in the scene when
		// Start runs.
		renshengyinxiang=GameObject.Find("RenshengYinxiang(Clone)");
		benciwancheng=0;
		tiaozhanwancheng=0;
		// Codes 4 and 5, and any other value, enable no counting component and leave the camera
		// where it is.
		switch(God.kemu){
		case 1:
			GetComponent<yangwoqizuojishu>().enabled=true;//引擎起动的时候又重新设置了文本，movie.text,设置按键之后判断
			Qiejintou2(0,8f,0,-60f,-50,0,26,32f);
			break;
		case 2:
			GetComponent<fuwocheng>().enabled=true;//计算俯卧撑动作进度
			ganyinquyu.SetActive(true);//在可量变化中才出现，防止点击不到
			Qiejintou2(2f, 10.5f, 0f, 5, -40, 0, 26,32);
			break;
		case 3:
			GetComponent<shendun>().enabled=true;
			Qiejintou2(0, 18.6f, 0, 0f, 0, 15, 30, 30);
			break;
		case 4:
			
			break;
		case 5:
			
			break;
		}
	}
	
	void Update () {
// Only in the Windows editor and player does a mouse click trigger the same camera change as a
// completed repetition; it changes no count.
if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer ){
	if (Input.GetMouseButtonDown(0))
			{
				if(God.kemu==3){
		this.shendun.GetComponent<Animator> ().Play ("shendun_idle");
					if(diyici){
						diyici=false;
					}else{
						Qiejintou(3);
					}
				}else if(God.kemu==1){
					yangwoqizuo.GetComponent<Animator>().Play("yangwoqizuo_idle");
					if(diyici){
						diyici=false;
					}else{
						Qiejintou(1);
					}
				}	
			}	
}
	}
	//当进度条动作完成的时候调用
	public void Jifen(){
		if(God.kemu==3){
			this.shendun.GetComponent<Animator> ().Play ("shendun_idle");
			if(diyici){
				diyici=false;
			}else{
				Qiejintou(3);
			}
		}else if(God.kemu==1){
			yangwoqizuo.GetComponent<Animator>().Play("yangwoqizuo_idle");
			if(diyici){
				diyici=false;
			}else{
				Qiejintou(1);
			}
		}else if(God.kemu==2){
			this.fuwocheng.GetComponent<Animator>().Play("fuwocheng_idle");
			
			if(diyici){
				diyici=false;
			}else{
				Qiejintou(2);
			}
		}

	
	// While Tiaozhan.anxia is false, the repetition goes to the session count; otherwise it goes
	// to the challenge count, and the session count still grows as well.
	if(tiaozhan.GetComponent<Tiaozhan>().anxia==false){
			base.GetComponent<UILabel>().text="本次完成  "+ ++this.benciwancheng;
			// The prefix increment runs before the label and the clip index are built, so the 13th
			// repetition shows 13 and plays shu[3]; shu needs at least ten clips.
			renshengyinxiang.GetComponent<AudioSource>().clip=shu[benciwancheng%10];
			renshengyinxiang.GetComponent<AudioSource>().Play();
		}else{
			base.GetComponent<UILabel>().text="挑战完成  "+ ++this.tiaozhanwancheng+"/30";
			++ benciwancheng;
			renshengyinxiang.GetComponent<AudioSource>().clip=shu[tiaozhanwancheng%10];
			renshengyinxiang.GetComponent<AudioSource>().Play();
			if(tiaozhanwancheng==30){
					tiaozhan.GetComponent<Tiaozhan>().OnClick();//挑战次数达到30的时候停止计分保存一次成绩
			}
		}
	}
	// 当到达底部返回仰卧起坐顶部的时候次数恢复
	public void Jianfen(){	
		// Mirrors Jifen, but clamps each count at zero and plays no sound.
		if(tiaozhan.GetComponent<Tiaozhan>().anxia==false){
			--this.benciwancheng;
			if(benciwancheng<0){
				benciwancheng=0;
			}
			base.GetComponent<UILabel>().text="本次完成  "+benciwancheng;

		}else{
			--this.tiaozhanwancheng;
			if(tiaozhanwancheng<0){
				tiaozhanwancheng=0;
			}
			base.GetComponent<UILabel>().text="挑战完成  "+tiaozhanwancheng+"/30";
			-- benciwancheng;
			if(benciwancheng<0){
				benciwancheng=0;
			}
		}
	}
	/// <summary>
	/// Picks a random camera preset for the exercise; any kemu other than 1, 2 or 3 changes
	/// nothing.
	/// </summary>
	private void Qiejintou(int kemu){//调用的参数，0表示不、1表示仰卧起坐，2表示俯卧撑，3表示深蹲
		if(kemu==1){
			// The int overload of Random.Range excludes its upper bound, so zhi runs from 0 to 6.
			int zhi =UnityEngine.Random.Range(0,7);
			
			switch(zhi){
			case 0:
			// Preset 0 repeats the starting view that Start sets for this exercise.
			Qiejintou2(0,8f,0,-60f,-50,0,26,32f);
			break;
			case 1:
				Qiejintou2(0.5f,12f,0,6f,0,-24f,10,22f);
				break;
			case 2:
				Qiejintou2(-0.25f,11.5f,0.8f,-53,0,45f,20,20f);
				break;

			case 3:
				Qiejintou2(0,5f,-7f,-41,0,0,14,36f);
				break;
			case 4:
				Qiejintou2(-1.6f,8.7f,0,1,150f,8f,22,21);
				break;
			case 5:	
				Qiejintou2(0,10f,0,1,0,0,22,22f);
				break;
			case 6:
				Qiejintou2(0,9f,0,-10,-90,0,25,30f);
				break;
			case 7:
				Qiejintou2(0,9f,0,-10,-90,0,25,30f);
				break;
			}
		}
		if(kemu==2){
			int zhi =UnityEngine.Random.Range(0,7);
			
			switch(zhi){
			case 0:
				Qiejintou2(2f, 10.5f, 0f, 5, -40, 0, 26,32);
			break;
			case 1:
				Qiejintou2(0, 11.5f,0, 12f, 0, 0, 26,32);
				break;
			case 2:
				Qiejintou2(0,6.89f,0,-7.7f,0,0,20,20);
				break;
			case 3:
				Qiejintou2(0,10f,0,-80,110,0,30,30);
				break;

			case 4:
				Qiejintou2(0,7.62f,3.63f,0f,-92.59f,0,15,20);
				break;
			case 5:
				Qiejintou2(0f,10.8f,3.63f,20.98f,-2.54f,40.24f,15,20);
			
				break;
			case 6:
				Qiejintou2(0, 10f, -1f, 0, 62f, 10, 30, 30f);
				break;
			case 7:
				Qiejintou2(0, 10f, -1f, 0, 62f, 10, 30, 30f);
				break;

		}
		}else if(kemu==3){
			// Here zhi runs from 0 to 12.
			int zhi =UnityEngine.Random.Range(0,13);

			switch(zhi){
			case 0:
				Qiejintou2(0,17,0,-15f,0f,0,26,22);
				break;
			case 1:
				Qiejintou2(0,17f,0,-15,0,15,26,22);
				break;
			case 2:
				Qiejintou2(0,17,0,-15,30f,15,26,22);
				break;
			
			case 3:
				Qiejintou2(0,14,0,12,90,-25,26,22);
				break;
				
			
			case 4:
				Qiejintou2(0f,16,0,23,140.5f,-34.7f,26,22);
				break;
			case 5:
				Qiejintou2(0f,15,0f,30,0,-15,10,22);
				break;
			case 6:
				Qiejintou2(0f,19,0,16,5f,-45,10,22);
				break;
			case 7:
				Qiejintou2(0f,14,0,-22,45f,-12,10,22);
				break;
			case 8:
				Qiejintou2(0f,18f,0,-25,0,15,30,30);
				break;
			case 9:
				Qiejintou2(0, 18.6f, 0, 0f, 0, 15, 30, 30);//标准竖直方向
				break;
			case 10:
				Qiejintou2(0f,18.4f,0f,0f,-45f,15f,30,30);
				break;
				case 11:
				Qiejintou2(1, 15, -4, -40,-15.0f, -20, 30, 30);
				break;
			case 12:
				Qiejintou2(0, 16f, 1f, -50, 15f, 0, 20, 22f);
				break;
			case 13:
				Qiejintou2(0, 16f, 1f, -50, 15f, 0, 20, 22f);
				break;
			}
		}
	}
	
	/// <summary>
	/// x,y,z place the pivot, angleX,angleY,angleZ rotate it in degrees, and distance is the
	/// camera's distance along its local z axis.
	/// </summary>
	private void Qiejintou2(float x,float y,float z,float angleX,float angleY,float angleZ,float distance,float fieldOfView){
		zhongxin.transform.position=new Vector3(x,y,z);
		zhongxin.transform.eulerAngles=new Vector3(angleX,angleY,angleZ);
		mainC.transform.localPosition=new Vector3(0,0,distance);
		mainC.GetComponent<Camera>().fieldOfView=fieldOfView;
	}
}
