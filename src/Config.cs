namespace telrero
{
    class Config
    {
        //Carpeta personal de la app en el celular, donde vive la base local
        public string DiretorioDB => System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
    }
}
