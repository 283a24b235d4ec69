-- Tables and columns of the host application's database that this program reads and writes.
CREATE TABLE funcionarios (
    id INTEGER PRIMARY KEY,
    nome TEXT,
    estado INTEGER,
    n_pis TEXT,
    cpf TEXT,
    n_identificador TEXT,
    n_provisorio TEXT,
    senha_equipamento INTEGER
);

CREATE TABLE funcionarios_digitais (
    id INTEGER PRIMARY KEY,
    funcionario_id INTEGER REFERENCES funcionarios (id),
    template_codigo TEXT,
    template BLOB,
    dedo INTEGER,
    master BOOLEAN,
    tipo_biometria INTEGER
);

CREATE TABLE configs (
    nome TEXT,
    valor TEXT
);

CREATE TABLE registro_sistema_config (
    data_base_controle_recursos TEXT
);
