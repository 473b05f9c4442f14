using UnityEngine;

public class Germ : MonoBehaviour {

	private float xMax;
	private float yMax;
	private float xMin;
	private float yMin;
	
	/// <summary>
	/// Maximum step per frame on each axis, in local units; the speed therefore depends on frame
	/// rate.
	/// </summary>
	public  float velocidadMax=0.05f;// velocidad
	private float x;// variable de posicion en x
	private float y;// variable de posicion en y
	
	private float tiempo;// variable que cuenta el tiempo 
	
	private float angulo;// variable del angulo delcomo gira el personaje 
	
	void Start () 
	{
		// para leer los valores de posicion que limitan la pantalla
		if(GameObject.Find("xMax") != null && GameObject.Find("yMax") != null && GameObject.Find("xMin") != null && GameObject.Find("yMin") != null)
		{
			xMax = GameObject.Find("xMax").transform.localPosition.x;
			yMax = GameObject.Find("yMax").transform.localPosition.y;
			xMin = GameObject.Find("xMin").transform.localPosition.x;
			yMin = GameObject.Find("yMin").transform.localPosition.y;
		}
		x = Random.Range(-velocidadMax,velocidadMax);
		y = Random.Range(-velocidadMax,velocidadMax);
		
		// 57.29579 converts radians to degrees; for example x = 0, y = 0.05 gives 0 + 90 = 90.
		angulo = Mathf.Atan2(x, y)*57.29579f +90;
	}
	void Update () 
	{
		tiempo += Time.deltaTime;// calcular el tiempo
		
		// A wall hit only flips the sign of one axis, always pointing back inside the bounds, and
		// restarts the one-second timer.
		if(transform.localPosition.x > xMax)// si choca con el lado derecho
		{
			x = Random.Range(-velocidadMax,0);// cuando cambia sus valores de posicion
			angulo = Mathf.Atan2(x, y)*57.29579f +90;// como cambia el angulo del personaje
			tiempo = 0;
		}
		if(transform.localPosition.x < xMin)// si choca con el lado izquierdo
		{
			x = Random.Range( 0,velocidadMax);//cuando cambia sus valores de posicion
			angulo = Mathf.Atan2(x, y)*57.29579f +90;// como cambia el angulo del personaje
			tiempo = 0;
		}
		if(transform.localPosition.y > yMax)// si choca con arriba
		{
			y = Random.Range(-velocidadMax,0);// cuando cambia sus valores de posicion
			angulo = Mathf.Atan2(x, y)*57.29579f +90;// como cambia el angulo del personaje
			tiempo = 0;	
		}
		if(transform.localPosition.y < yMin)// si choca con abajo
		{
			y = Random.Range( 0,velocidadMax);// cuando cambia sus valores de posicion
			angulo = Mathf.Atan2(x, y)*57.29579f +90;// como cambia el angulo del personaje
			tiempo = 0;
		}
		// Every second without a wall hit picks a new random direction.
		if(tiempo > 1)// si el tiempo supera 1 seg.
		{
			x = Random.Range(-velocidadMax,velocidadMax);// cuando cambia sus valores de posicion 
			y = Random.Range(-velocidadMax,velocidadMax);
			angulo = Mathf.Atan2(x, y)*57.29579f +90;// como cambia el angulo del personaje
		
			tiempo = 0;
		}
			transform.localPosition = new Vector3(transform.localPosition.x+x,transform.localPosition.y+y,transform.localPosition.z);// su posicion 
		

	}
}
